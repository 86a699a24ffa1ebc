// Starts the example site (example/start) and uses its pickers in headless Chromium.
const { test, before, after } = require('node:test');
const assert = require('node:assert');
const { spawn } = require('node:child_process');
const { once } = require('node:events');
const { chromium } = require('playwright-core');

const port = process.env.PORT || '8090';
const url = `http://127.0.0.1:${port}/Default.aspx`;
let site, browser;

before(async () => {
    site = spawn(`${__dirname}/../../example/start`, { env: { ...process.env, PORT: port, FASTCGI_PORT: process.env.FASTCGI_PORT || '9090' }, stdio: 'inherit' });
    for (let tries = 0; ; tries++) {
        try {
            if ((await fetch(url)).ok) break;
        } catch (e) {
            if (tries > 120) throw e;
        }
        await new Promise(resolve => setTimeout(resolve, 1000));
    }
    browser = await chromium.launch({
        executablePath: '/usr/bin/chromium',
        args: ['--headless', '--no-sandbox', '--disable-gpu', '--disable-quic', '--no-first-run', '--disable-background-networking', '--disable-component-update', '--disable-sync'],
    });
});

after(async () => {
    if (browser) await browser.close();
    site.kill('SIGTERM');
    await once(site, 'exit');
});

async function open(locale, timezoneId) {
    const page = await (await browser.newContext({ locale, timezoneId })).newPage();
    const errors = [];
    page.on('pageerror', e => errors.push(e.message));
    await page.goto(url);
    return { page, errors };
}

const today = new Date(), nextMonth = new Date(today.getFullYear(), today.getMonth() + 1, 1);
const iso = d => `${d.getFullYear()}-${String(d.getMonth() + 1).padStart(2, '0')}-${String(d.getDate()).padStart(2, '0')}`;
const long = (d, locale) => d.toLocaleDateString(locale, { weekday: 'long', year: 'numeric', month: 'long', day: 'numeric' });

test('pick, cancel, clear and submit in en-US', async () => {
    const { page, errors } = await open('en-US');
    const date = page.locator('#DatePicker ~ div');

    // A month past the next is past maxDate: its first day cannot be picked.
    await page.click('#DatePicker ~ input[value=Select]');
    await date.locator('button', { hasText: '>' }).click();
    await date.locator('button', { hasText: '>' }).click();
    await date.locator('td', { hasText: /^1$/ }).click();
    assert.match(await date.textContent(), /No current value/);
    await date.locator('button', { hasText: '<' }).click();
    assert.match(await date.textContent(), new RegExp(nextMonth.toLocaleDateString('en-US', { month: 'long', year: 'numeric' })));
    await date.locator('td', { hasText: /^1$/ }).click();
    await date.locator('button', { hasText: 'OK' }).click();
    assert.equal(await page.inputValue('#DatePicker'), long(nextMonth, 'en-US'));

    // Cancel changes nothing; the picker opens on the field's value.
    await page.click('#DatePicker ~ input[value=Select]');
    assert.equal(await date.locator('td[style*=bold]').textContent(), '1');
    await date.locator('td', { hasText: /^2$/ }).click();
    await date.locator('button', { hasText: 'Cancel' }).click();
    assert.equal(await page.inputValue('#DatePicker'), long(nextMonth, 'en-US'));
    assert.equal(await date.count(), 0);

    // The date-and-time picker's image button, today and 1:45 PM.
    const dateTime = page.locator('#DateAndTimePicker ~ div');
    await page.click('#DateAndTimePicker ~ img');
    await dateTime.locator('td[style*=underline]').click();
    await dateTime.locator('select').nth(0).selectOption('13');
    await dateTime.locator('select').nth(1).selectOption('45');
    await dateTime.locator('button', { hasText: 'OK' }).click();
    assert.equal(await page.inputValue('#DateAndTimePicker'), `${long(today, 'en-US')} 1:45:00 PM`);

    const time = page.locator('#TimePicker ~ div');
    await page.click('#TimePicker ~ input[value=Select]');
    await time.locator('select').nth(0).selectOption('9');
    await time.locator('select').nth(1).selectOption('5');
    await time.locator('button', { hasText: 'OK' }).click();
    assert.equal(await page.inputValue('#TimePicker'), '9:05 AM');

    await page.click('#Submit');
    assert.equal(await page.textContent('#values'),
        `DatePicker: ${iso(nextMonth)} 00:00:00; DateAndTimePicker: ${iso(today)} 13:45:00; TimePicker: ${iso(today)} 09:05:00`);

    // Clearing reaches the server too.
    await page.click('#DatePicker ~ input[value=Clear]');
    assert.equal(await page.inputValue('#DatePicker'), '');
    await page.click('#Submit');
    assert.match(await page.textContent('#values'), /^DatePicker: no value; DateAndTimePicker: .* 13:45:00;/);
    assert.deepEqual(errors, []);
});

test('pick in fr-FR', async () => {
    const { page, errors } = await open('fr-FR');
    const date = page.locator('#DatePicker ~ div');
    assert.equal(await page.evaluate(() => JavascriptDateTimeFormat.monthNames[1]), 'février');

    await page.click('#DatePicker ~ input[value=Select]');
    await date.locator('button', { hasText: '>' }).click();
    assert.match(await date.textContent(), new RegExp(nextMonth.toLocaleDateString('fr-FR', { month: 'long', year: 'numeric' })));
    assert.match(await date.locator('th').first().textContent(), /^L/i);
    await date.locator('td', { hasText: /^1$/ }).click();
    await date.locator('button', { hasText: 'OK' }).click();
    assert.equal(await page.inputValue('#DatePicker'), long(nextMonth, 'fr-FR'));

    await page.click('#Submit');
    assert.match(await page.textContent('#values'), new RegExp(`^DatePicker: ${iso(nextMonth)} 00:00:00;`));
    assert.deepEqual(errors, []);
});

test('the culture script formats and parses .NET format strings', async () => {
    const { page } = await open('en-US', 'Asia/Kolkata');
    const results = await page.evaluate(() => {
        const f = JavascriptDateTimeFormat, d = new Date(2026, 2, 5, 13, 7, 9, 45), text = (s, format) => String(f.parse(s, format) && f.format(f.parse(s, format), 'yyyy-MM-dd HH:mm:ss.fff'));
        return {
            custom: f.format(d, "d dd ddd dddd M MM MMM MMMM y yy yyyy h hh H HH m mm s ss f fff fffffff t tt z zz zzz K"),
            literals: f.format(d, "'it''s' \"at\" \\h/:"),
            standard: ['d', 'D', 'F', 'o', 'r', 's', 'u', 'M', 'y'].map(format => f.format(d, format)),
            roundTrips: ['F', 'o', 'r', "dd MMM yy hh:mm:ss.fff tt"].map(format => f.format(f.parse(f.format(d, format), format), format) == f.format(d, format)),
            parsed: [text(' sunday, MARCH 15, 2026 ', 'D'), text('3/5/29', 'M/d/yy'), text('3/5/30', 'M/d/yy'), text('12:15 AM', 't'), text('2/30/2026', 'd'), text('March 15', 'd')],
            today: f.format(f.parse('1:30 PM', 't'), 'd') == f.format(new Date(), 'd'),
        };
    });
    assert.deepEqual(results, {
        custom: '5 05 Thu Thursday 3 03 Mar March 26 26 2026 1 01 13 13 7 07 9 09 0 045 0450000 P PM +5 +05 +05:30 ',
        literals: 'its at h/:',
        standard: ['3/5/2026', 'Thursday, March 5, 2026', 'Thursday, March 5, 2026 1:07:09 PM', '2026-03-05T13:07:09.0450000',
            'Thu, 05 Mar 2026 13:07:09 GMT', '2026-03-05T13:07:09', '2026-03-05 13:07:09Z', 'March 5', 'March 2026'],
        roundTrips: [true, true, true, true],
        parsed: ['2026-03-15 00:00:00.000', '2029-03-05 00:00:00.000', '1930-03-05 00:00:00.000', results.parsed[3], 'null', 'null'],
        today: true,
    });
    assert.match(results.parsed[3], / 00:15:00\.000$/);
});

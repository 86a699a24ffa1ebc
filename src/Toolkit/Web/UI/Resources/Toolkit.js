// General helpers for Toolkit's client scripts.
var Toolkit = {
    // Creates an element in parent, with a class and a text when they are given.
    element: function (tag, parent, className, text) {
        var element = document.createElement(tag);
        if (className)
            element.className = className;
        if (text != null)
            element.appendChild(document.createTextNode(text));
        return parent.appendChild(element);
    },

    // The elements that follow element in its parent, scripts left out.
    nextElements: function (element) {
        var found = [];
        for (var next = element.nextSibling; next; next = next.nextSibling)
            if (next.nodeType == 1 && next.tagName != "SCRIPT")
                found.push(next);
        return found;
    }
};

// Stand-in for Google's reCAPTCHA API script (grecaptcha): a checkbox widget whose token comes
// from the stand-in server and is checked there by ReCaptcha/Post.
window.grecaptcha = (function () {
    const widgets = [];
    return {
        render: (container, options) => {
            const element = typeof container === 'string' ? document.getElementById(container) : container;
            const id = widgets.length;
            const widget = { response: '' };
            widgets.push(widget);
            const label = document.createElement('label');
            const box = document.createElement('input');
            box.type = 'checkbox';
            box.className = 'recaptcha-checkbox';
            label.append(box, " I'm not a robot");
            element.append(label);
            box.addEventListener('change', async () => {
                if (box.checked) {
                    const answer = await fetch('recaptcha/token', { method: 'POST' });
                    widget.response = await answer.text();
                    if (options.callback) options.callback(widget.response);
                } else {
                    widget.response = '';
                    if (options['expired-callback']) options['expired-callback']();
                }
            });
            return id;
        },
        getResponse: id => (widgets[id || 0] || { response: '' }).response
    };
})();

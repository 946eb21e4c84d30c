// Functions the client calls through JS interop.
window.blazorCulture = {
    get: () => localStorage['BlazorCulture'],
    set: (value) => localStorage['BlazorCulture'] = value
};

(function () {
    // The dial code chosen in each phone picker, kept so that later steps can read it once the
    // picker is gone: "work" is BusinessInfo's select, "user" the mobile select of PhoneCode.
    const pickers = {
        work: { key: 'workPhoneCountry', selector: 'select[name="options_work"]' },
        user: { key: 'userPhoneCountry', selector: 'select[name="options"]' }
    };

    function show(picker, tries) {
        const select = document.querySelector(picker.selector);
        const code = localStorage[picker.key];
        if (select && code && [...select.options].some(o => o.value === code)) {
            select.value = code;
        } else if (tries > 0) {
            setTimeout(() => show(picker, tries - 1), 100);
        }
    }

    document.addEventListener('change', e => {
        for (const picker of Object.values(pickers)) {
            if (e.target.matches && e.target.matches(picker.selector)) {
                localStorage[picker.key] = e.target.value;
                // The binder re-renders the select with its own value; show the choice again.
                setTimeout(() => show(picker, 0), 0);
            }
        }
    });

    function categoryLabel() {
        return document.querySelector('.categories-select .rz-dropdown-label');
    }

    function toggleClass(selector, className, on) {
        const element = document.querySelector(selector);
        if (element) element.classList.toggle(className, on);
    }

    window.methods = {
        phoneCodeReady: (code, kind) => {
            const picker = kind === 'work' ? pickers.work : pickers.user;
            if (code) localStorage[picker.key] = code;
            show(picker, 20);
        },
        getSelectedWorkPhoneCountry: () => localStorage[pickers.work.key] || '',
        getSelectedUserPhoneCountry: () => localStorage[pickers.user.key] || '',
        // Shows an earlier choice in the category dropdown, which is not bound to a value.
        setSelectedCategory: (id, text) => {
            const label = categoryLabel();
            if (label) {
                label.textContent = text;
                label.classList.remove('rz-placeholder');
            }
        },
        // The text the category dropdown shows; "" while it shows its placeholder.
        getSelectedCategory: () => {
            const label = categoryLabel();
            return !label || label.classList.contains('rz-placeholder') ? '' : label.textContent.trim();
        },
        setClassInvalid_Select: () => toggleClass('.categories-select', 'invalid', true),
        removeClassInvalid_Select: () => toggleClass('.categories-select', 'invalid', false),
        setReCaptchaValidationBorderError: () => toggleClass('.reCAPTCHA-div', 'invalid', true),
        removeReCaptchaValidationBorderError: () => toggleClass('.reCAPTCHA-div', 'invalid', false),
        removePromoCode: () => localStorage.removeItem('promoCode')
    };

    // AES-GCM with a key that is the SHA-256 of the given key text; the result is base64 of the
    // 12-byte IV followed by the cipher text and its tag.
    window.encryptText = async (text, key) => {
        const encoder = new TextEncoder();
        const hash = await crypto.subtle.digest('SHA-256', encoder.encode(key));
        const aesKey = await crypto.subtle.importKey('raw', hash, 'AES-GCM', false, ['encrypt']);
        const iv = crypto.getRandomValues(new Uint8Array(12));
        const cipher = new Uint8Array(await crypto.subtle.encrypt({ name: 'AES-GCM', iv }, aesKey, encoder.encode(text)));
        const bytes = new Uint8Array(iv.length + cipher.length);
        bytes.set(iv);
        bytes.set(cipher, iv.length);
        return btoa(String.fromCharCode(...bytes));
    };

    // The app's wrapper over the grecaptcha API.
    window.My = {
        reCAPTCHA: {
            init: () => new Promise(resolve => {
                const ready = () => window.grecaptcha && window.grecaptcha.render ? resolve() : setTimeout(ready, 50);
                ready();
            }),
            render: (dotNet, elementId, siteKey) => grecaptcha.render(elementId, {
                sitekey: siteKey,
                callback: response => dotNet.invokeMethodAsync('CallbackOnSuccess', response),
                'expired-callback': () => dotNet.invokeMethodAsync('CallbackOnExpired')
            }),
            getResponse: widgetId => grecaptcha.getResponse(widgetId)
        }
    };
})();

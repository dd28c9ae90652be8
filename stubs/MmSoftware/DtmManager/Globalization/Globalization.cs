// Stand-in for the DTM framework's globalization (MmSoftware.DtmManager.Globalization): text tokens
// and the translators that turn them into the user's language, written from the DTM's calls.
namespace MmSoftware.DtmManager.Globalization
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;

    /// <summary>A text: a resource key to translate (T) or a constant that stands for itself (C).</summary>
    public class TextToken
    {
        private TextToken(string text, bool isConstant)
        {
            Text = text;
            IsConstant = isConstant;
        }

        public string Text { get; private set; }

        public bool IsConstant { get; private set; }

        public static TextToken T(string key)
        {
            return new TextToken(key, false);
        }

        public static TextToken C(string text)
        {
            return new TextToken(text, true);
        }
    }

    public interface IResourceTranslator
    {
        /// <summary>Returns the text of the key in the culture, or null where it has none.</summary>
        string Translate(string key, CultureInfo culture);
    }

    /// <summary>Translates keys through the ResourceManager of a generated TextResources class.</summary>
    public class ResXResourceTranslator : IResourceTranslator
    {
        private readonly string _prefix;
        private readonly ResourceManager _resourceManager;

        public ResXResourceTranslator(string prefix, Type textResources)
        {
            _prefix = prefix ?? string.Empty;
            PropertyInfo property = textResources.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            _resourceManager = (ResourceManager)property.GetValue(null, null);
        }

        public string Translate(string key, CultureInfo culture)
        {
            return _resourceManager.GetString(_prefix + key, culture);
        }
    }

    /// <summary>The translators of a DTM part and the culture it shows its texts in.</summary>
    public class ResourceProvider
    {
        private readonly List<IResourceTranslator> _translators = new List<IResourceTranslator>();

        public CultureInfo CurrentCulture { get; set; } = CultureInfo.CurrentUICulture;

        public void AddResourceTranslator(IResourceTranslator translator)
        {
            _translators.Add(translator);
        }

        /// <summary>The text of a T token in the culture (the current one by default); a C token's own text.</summary>
        public string TranslateToken(TextToken token, CultureInfo culture = null)
        {
            if (token == null || token.IsConstant)
            {
                return token?.Text;
            }

            foreach (IResourceTranslator translator in _translators)
            {
                string text = translator.Translate(token.Text, culture ?? CurrentCulture);
                if (text != null)
                {
                    return text;
                }
            }

            return token.Text;
        }
    }
}

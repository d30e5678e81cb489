// Stand-in for MvvmCross 3's localisation (Cirrious.MvvmCross.Localization) and its JSON
// localisation plugin (Cirrious.MvvmCross.Plugins.JsonLocalisation): texts are read from JSON
// files holding one object of name/text pairs, one file per type key, under a root folder.
using System.Collections.Generic;
using System.IO;
using System.Web.Script.Serialization;
using Cirrious.MvvmCross.Localization;

namespace Cirrious.MvvmCross.Localization
{
    public interface IMvxTextProvider
    {
        string GetText(string namespaceKey, string typeKey, string name);
    }
}

namespace Cirrious.MvvmCross.Plugins.JsonLocalisation
{
    public interface IMvxTextProviderBuilder
    {
        IMvxTextProvider TextProvider { get; }
        void LoadResources(string whichLocalisationFolder);
    }

    public abstract class MvxTextProviderBuilder : IMvxTextProviderBuilder
    {
        private readonly string _generalNamespaceKey;
        private readonly string _rootFolderForResources;
        private readonly DictionaryTextProvider _textProvider = new DictionaryTextProvider();

        protected MvxTextProviderBuilder(string generalNamespaceKey, string rootFolderForResources)
        {
            _generalNamespaceKey = generalNamespaceKey;
            _rootFolderForResources = rootFolderForResources;
            LoadResources(string.Empty);
        }

        public IMvxTextProvider TextProvider
        {
            get { return _textProvider; }
        }

        protected abstract IDictionary<string, string> ResourceFiles { get; }

        public void LoadResources(string whichLocalisationFolder)
        {
            foreach (var resourceFile in ResourceFiles)
            {
                var path = GetResourceFilePath(whichLocalisationFolder, resourceFile.Value);
                if (!System.IO.File.Exists(path))
                    continue;
                // This stub reads the texts straight from the file system, whereas MvvmCross's
                // JSON localisation plugin reads them through its resource loader plugin.
                var texts = new JavaScriptSerializer().Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(path));
                foreach (var text in texts)
                    _textProvider.Texts[_generalNamespaceKey + "|" + resourceFile.Key + "|" + text.Key] = text.Value;
            }
        }

        protected virtual string GetResourceFilePath(string whichLocalisationFolder, string whichFile)
        {
            return Path.Combine(_rootFolderForResources, whichLocalisationFolder, whichFile + ".json");
        }

        private sealed class DictionaryTextProvider : IMvxTextProvider
        {
            public readonly Dictionary<string, string> Texts = new Dictionary<string, string>();

            public string GetText(string namespaceKey, string typeKey, string name)
            {
                string text;
                return Texts.TryGetValue(namespaceKey + "|" + typeKey + "|" + name, out text) ? text : null;
            }
        }
    }
}

// Stand-in for Unity's AssetBundle (engine not available here): Unity bundles cannot be read here, so loading yields no bundle.
namespace UnityEngine
{
    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle => null;
    }

    public class AssetBundle : Object
    {
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest();

        public T[] LoadAllAssets<T>() where T : Object => new T[0];
    }
}

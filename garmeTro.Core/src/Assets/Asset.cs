/*
 * An asset holds a reference to the AssetDefinition that describes its properties.
 */
namespace garmeTro.Core.Assets
{
    public class Asset
    {
        public AssetDefinition Definition { get; set; }
    }
}

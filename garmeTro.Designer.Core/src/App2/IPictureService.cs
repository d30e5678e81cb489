/*
 * Contract for reading picture bytes and compressing, transforming or decompressing them; one
 * Transform overload also takes a size.
 */
namespace App2
{
    public interface IPictureService
    {
        byte[] ReadAllBytes(string path);
        byte[] Compress(byte[] data);
        byte[] Transform(byte[] bytes);
        byte[] Transform(byte[] bytes, int size);
        byte[] Decompress(byte[] data);
    }
}

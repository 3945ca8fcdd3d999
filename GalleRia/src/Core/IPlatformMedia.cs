/*
 * Declares platform photo support: compressing an image file to a given width and height, starting
 * photo selection, and checking whether photos are supported.
 */
namespace GalleRia.Core
{
    public interface IPlatformMedia
    {
        byte[] Compress(string filename, int width, int height);
        void SelectPhoto();
        bool IsPhotosSupported();
    }
}

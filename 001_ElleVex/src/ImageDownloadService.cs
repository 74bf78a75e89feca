/*
 * Declares a platform contract that downloads an image from a given URL.
 */
namespace ElleVex
{
    public interface ImageDownloadService
    {
        void downloadImage(string urlToDownload);

    }
}

/*
 * Resizes encoded image bytes to a target width and height at a quality percent, returning the
 * resulting bytes.
 */
namespace JALBEREX.Common
{
    public interface IMediaService
    {
        byte[] ResizeImage(byte[] imageData, float width, float height, int qualityPercent);
    }
}

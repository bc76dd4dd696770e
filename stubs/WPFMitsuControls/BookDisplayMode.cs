// Stand-in for WPFMitsuControls: only the BookDisplayMode enum that PdfViewModel holds in a field.
namespace WPFMitsuControls
{
    public enum BookDisplayMode
    {
        Normal,
        ZoomOnPage
    }
}

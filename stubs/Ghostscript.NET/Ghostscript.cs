// Stand-in for Ghostscript.NET (a renderer, not rebuilt): Open counts the page objects of the PDF
// file and GetPage gives a blank white A4 page at the asked resolution.
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Ghostscript.NET
{
    public class GhostscriptVersionInfo
    {
        public GhostscriptVersionInfo(string dllPath) { }
    }
}

namespace Ghostscript.NET.Rasterizer
{
    public class GhostscriptRasterizer : IDisposable
    {
        public int PageCount { get; private set; }

        public void Open(string path, GhostscriptVersionInfo versionInfo, bool dllFromMemory)
        {
            var text = Encoding.GetEncoding("ISO-8859-1").GetString(File.ReadAllBytes(path));
            PageCount = Regex.Matches(text, @"/Type\s*/Page\b").Count;
        }

        public Image GetPage(int xDpi, int yDpi, int pageNumber)
        {
            var page = new Bitmap((int)(8.27 * xDpi), (int)(11.69 * yDpi));
            page.SetResolution(xDpi, yDpi);
            using (var graphics = Graphics.FromImage(page))
            {
                graphics.Clear(Color.White);
            }
            return page;
        }

        public void Close() { }

        public void Dispose() { Close(); }
    }
}

using System;
using Xunit;

namespace MediaView.Tests
{
    /// <summary>
    /// A test whose code loads WPF types, as PdfViewModel does with its fields: skipped where
    /// PresentationCore is missing (Mono on Linux), run on Windows.
    /// </summary>
    public sealed class WpfFactAttribute : FactAttribute
    {
        public WpfFactAttribute()
        {
            if (Type.GetType("System.Windows.Media.Imaging.BitmapSource, PresentationCore, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") == null)
            {
                Skip = "needs PresentationCore, which Mono does not have";
            }
        }
    }
}

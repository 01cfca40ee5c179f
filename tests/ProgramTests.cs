using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace screenshot.tests
{
  public class ProgramTests
  {
    // Opens this process's own X connection first: Xvfb resets, and refuses connections for a
    // moment, whenever its last client leaves, as a started program does when it ends.
    public ProgramTests()
    {
      Application.DoEvents();
    }

    // Runs the built program under mono, as a user starts it, in a new empty folder.
    private static Process Start(string folder, string args)
    {
      string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "screenshot.exe");
      return Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + args) { WorkingDirectory = folder, UseShellExecute = false });
    }

    private static string NewFolder()
    {
      string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
      Directory.CreateDirectory(folder);
      return folder;
    }

    [Fact]
    public void SavesTheScreenAsJpegAtTheLastPath()
    {
      string folder = NewFolder();
      using (Form form = new Form { BackColor = Color.Red, FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.Manual, Location = Point.Empty, Size = new Size(200, 200) })
      {
        form.Show();
        Process process = Start(folder, "first.jpg shot.jpg");
        while (!process.WaitForExit(50))
          Application.DoEvents();
      }
      Assert.False(File.Exists(Path.Combine(folder, "first.jpg")));
      using (Bitmap shot = new Bitmap(Path.Combine(folder, "shot.jpg")))
      {
        Assert.Equal(ImageFormat.Jpeg, shot.RawFormat);
        Assert.Equal(SystemInformation.VirtualScreen.Size, shot.Size);
        Color pixel = shot.GetPixel(100, 100);
        Assert.True(pixel.R > 200 && pixel.G < 50 && pixel.B < 50, pixel.ToString());
      }
    }

    [Theory]
    [InlineData("")]
    [InlineData("missing/shot.jpg")]
    public void ShowsAMessageBoxAndWritesNothing(string args)
    {
      string folder = NewFolder();
      Process process = Start(folder, args);
      try
      {
        Assert.False(process.WaitForExit(5000));
        Assert.Empty(Directory.GetFileSystemEntries(folder));
      }
      finally
      {
        process.Kill();
      }
    }
  }
}

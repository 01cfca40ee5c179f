/*
 * Captures the screen to a JPEG file named by the last command-line argument by copying the whole
 * virtual desktop into a bitmap and saving it. The class also holds a message-pumping wait,
 * simulated Print Screen keystrokes and a capture of only the primary work area, none of which
 * Main calls.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace screenshot
{
  internal class Program
  {
    [STAThread]
    private static void Main(string[] args)
    {
      string lastPath = string.Empty;
      if (args.Length == 0)
      {
        MessageBox.Show("please give a path");
      }
      else
      {
        // Only the last argument is kept, so "a.jpg b.jpg" captures to b.jpg.
        foreach (string path in args)
          lastPath = path;
        Program.screenshot_full(lastPath);
      }
    }

    public static void Delays(double delayTime)
    {
      DateTime now1 = DateTime.Now;
      double totalSeconds;
      // Loops while pumping window messages so the UI keeps responding, and a delay of zero or
      // less still runs one pass.
      do
      {
        TimeSpan timeSpan = DateTime.Now - now1;
        totalSeconds = timeSpan.TotalSeconds;
        Application.DoEvents();
      }
      while (totalSeconds < delayTime);
    }

    [DllImport("user32.dll", SetLastError = true)]
    public static extern void keybd_event(int bVk, byte bScan, uint dwFlags, uint dwExtraInfo);

    public static void altprintscreen()
    {
      // Virtual keys 18 and 44 are Alt and Print Screen, and flag 2 marks key-up, so Alt stays
      // held while Print Screen is pressed.
      Program.keybd_event(18, 0, 0U, 0U);
      Program.keybd_event(44, 0, 0U, 0U);
      Program.keybd_event(18, 0, 2U, 0U);
      Program.keybd_event(44, 0, 2U, 0U);
    }

    public static void printscreen()
    {
      Program.keybd_event(44, 0, 0U, 0U);
      Program.keybd_event(44, 0, 2U, 0U);
    }

    public static void screenshot_full(string path)
    {
      try
      {
        using (Bitmap bitmap = new Bitmap(SystemInformation.VirtualScreen.Width, SystemInformation.VirtualScreen.Height, PixelFormat.Format32bppArgb))
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
          // The virtual screen's X and Y go negative when a monitor sits left of or above the
          // primary one, so they offset the source while the bitmap starts at 0,0.
          graphics.CopyFromScreen(SystemInformation.VirtualScreen.X, SystemInformation.VirtualScreen.Y, 0, 0, SystemInformation.VirtualScreen.Size, CopyPixelOperation.SourceCopy);
          // The file is saved as JPEG whatever the path's extension.
          bitmap.Save(path, ImageFormat.Jpeg);
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show("source:" + ex.Source + "\nmessage:" + ex.Message + "\nline:" + ex.StackTrace.Clone());
      }
    }

    public static void screenshot_workarea(string path)
    {
      using (Bitmap bitmap = new Bitmap(SystemInformation.WorkingArea.Width, SystemInformation.WorkingArea.Height, PixelFormat.Format32bppArgb))
      using (Graphics graphics = Graphics.FromImage(bitmap))
      {
        // Covers only the primary monitor minus the taskbar, and unlike screenshot_full, failures
        // reach the caller.
        graphics.CopyFromScreen(SystemInformation.WorkingArea.X, SystemInformation.WorkingArea.Y, 0, 0, SystemInformation.WorkingArea.Size, CopyPixelOperation.SourceCopy);
        bitmap.Save(path, ImageFormat.Jpeg);
      }
    }
  }
}

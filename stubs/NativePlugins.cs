// Stand-in for the native share sheet plug-in (VoxelBusters.NativePlugins): the sheet is printed
// to the log and closed at once; nothing is shared.
using System;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public enum eShareResult
    {
        CLOSED
    }

    public class ShareSheet
    {
        public string Text;
        public string URL;
        public string ImagePath;

        public void AttachImageAtPath(string path)
        {
            ImagePath = path;
        }
    }

    public class NativeUI
    {
        public void SetPopoverPointAtLastTouchPosition()
        {
        }
    }

    public class NativeSharing
    {
        public void ShowView(ShareSheet sheet, Action<eShareResult> onCompletion)
        {
            Debug.Log("[share sheet] " + sheet.Text + " " + sheet.URL + " image: " + sheet.ImagePath);
            onCompletion(eShareResult.CLOSED);
        }
    }

    public static class NPBinding
    {
        public static readonly NativeUI UI = new NativeUI();
        public static readonly NativeSharing Sharing = new NativeSharing();
    }
}

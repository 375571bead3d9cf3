/*
 * Keeps a storage device selected and is polled every frame. It asks for the device selector
 * whenever no device is held or the held one has been disconnected, then collects the result once
 * the async call completes. Each new dialog is only started while the Guide is not visible, so the
 * removal or error box must close before the selector opens.
 */
using System;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace VelvoVik
{
    static class MyStorageDevice
    {
        public static StorageDevice Device = null;

        /// <summary>
        /// StartRequestStorageDevice means a device is wanted. NowRequestingStorageDevice means a
        /// selector call is in flight, which blocks a second one.
        /// </summary>
        private static Boolean StartRequestStorageDevice = false;
        private static Boolean NowRequestingStorageDevice = false;
        private static IAsyncResult StorageDeviceSelectorResult;

        public static void Update()
        {
            if (Device == null)
                StartRequestStorageDevice = true;

            // On removal the held device is dropped and a new selection is requested, so the next
            // selector replaces it.
            if (Device != null && !Device.IsConnected && !Guide.IsVisible)
            {
                Guide.BeginShowMessageBox(Texts.DeviceRemovedMessageBox_Title, Texts.DeviceRemovedMessageBox_Text, new String[] { Texts.OKMessageBox_Button }, 0, MessageBoxIcon.Error, null, null);
                Device = null;
                StartRequestStorageDevice = true;
            }

            if (StartRequestStorageDevice && !NowRequestingStorageDevice && !Guide.IsVisible)
            {
                NowRequestingStorageDevice = true;
                // Asks for a device with room for 200 * 1024 = 204,800 bytes and one directory,
                // with no callback or state.
                StorageDeviceSelectorResult = StorageDevice.BeginShowSelector(200 * 1024, 1, null, null);
            }

            if (NowRequestingStorageDevice && StorageDeviceSelectorResult.IsCompleted)
            {
                // If the user cancels, Device stays null and an error box is shown. The selector
                // opens again on a later Update once the box has closed.
                Device = StorageDevice.EndShowSelector(StorageDeviceSelectorResult);
                NowRequestingStorageDevice = false;

                if (Device == null)
                {
                    Guide.BeginShowMessageBox(Texts.DeviceMessageBox_Title, Texts.DeviceMessageBox_Text, new String[] { Texts.OKMessageBox_Button }, 0, MessageBoxIcon.Error, null, null);
                }
                else
                {
                    StartRequestStorageDevice = false;                
                }
            }
        }
    }
}

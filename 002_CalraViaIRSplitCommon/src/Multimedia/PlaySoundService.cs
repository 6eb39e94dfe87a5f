/*
 * Plays an in-memory WAV image on a background thread, through winmm's PlaySound on Windows NT and
 * through SoundPlayer elsewhere.
 */
using System;
using System.Runtime.InteropServices;


namespace CalraVia.IRSplit.Common.Multimedia
{
    public static class PlaySoundService
    {
        #region private

        #region native methods

        private const int k_sndSync = 0x0000;  // play synchronously (default) 
        private const int k_sndMemory = 0x0004;  // lpszSoundName is a pointer to a sound image 
        private const int k_sndNowait = 0x2000;  // don't wait if the driver is busy 

        /// <summary>
        /// SND_SYNC is 0, so leaving out an async flag makes PlaySound block until playback ends;
        /// that is what lets the memory be freed right after the call.
        /// </summary>
        private const int k_usedFlags = k_sndMemory | k_sndNowait;

        [DllImport("winmm.dll", EntryPoint = "PlaySound", SetLastError = true, CharSet=CharSet.Auto)]
        private static extern bool _Win32PlaySound(IntPtr pszSound, IntPtr hModule, int dwFlags);

        #endregion native methods


        /// <summary>
        /// Takes object because Thread.Start passes its argument that way; the caller must supply a
        /// byte array.
        /// </summary>
        private static void _PlaySound(object wavStream)
        {
            var wavBytes = (byte[])wavStream;

            // winmm exists only on Windows; elsewhere (Mono) SoundPlayer plays the same WAV image.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                using (var player = new System.Media.SoundPlayer(new System.IO.MemoryStream(wavBytes)))
                {
                    player.PlaySync();
                }
                return;
            }

            IntPtr wavIntPtr = Marshal.AllocHGlobal(wavBytes.Length);
            Marshal.Copy(wavBytes, 0, wavIntPtr, wavBytes.Length);

            _Win32PlaySound(wavIntPtr, IntPtr.Zero, k_usedFlags);

            Marshal.FreeHGlobal(wavIntPtr);
        }

        #endregion private


        #region public

        public static void PlayAsync(byte[] wavStream)
        {
            // Each call starts its own thread, so calls can overlap; being a background thread, it
            // does not keep the process alive.
            new System.Threading.Thread(_PlaySound) { IsBackground = true }.Start(wavStream);
        }

        #endregion public

    }
}

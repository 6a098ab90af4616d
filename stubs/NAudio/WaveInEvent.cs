// Stand-in for NAudio's WaveInEvent (NAudio.WinMM, which needs Windows' winmm.dll): a microphone
// that, while recording, hands on 100 ms of audio every 100 ms from a background thread, read
// from the WAV file that the environment variable MICROPHONE names (from the start again at its
// end), or silence when it is unset. The file is taken to be in the format asked for.
using System;
using System.Threading;

namespace NAudio.Wave
{
    public class WaveInEvent : IDisposable
    {
        CancellationTokenSource recording;

        public WaveFormat WaveFormat { get; set; } = new WaveFormat(8000, 16, 1);

        public event EventHandler<WaveInEventArgs> DataAvailable;

        public void StartRecording()
        {
            if (recording != null)
            {
                throw new InvalidOperationException("Already recording");
            }
            recording = new CancellationTokenSource();
            var stop = recording.Token;
            new Thread(() => Record(stop)) { IsBackground = true }.Start();
        }

        public void StopRecording()
        {
            recording?.Cancel();
            recording = null;
        }

        public void Dispose() => StopRecording();

        void Record(CancellationToken stop)
        {
            var path = Environment.GetEnvironmentVariable("MICROPHONE");
            using var reader = string.IsNullOrEmpty(path) ? null : new WaveFileReader(path);
            while (!stop.WaitHandle.WaitOne(100))
            {
                var buffer = new byte[WaveFormat.AverageBytesPerSecond / 10];
                for (var filled = 0; reader != null && filled < buffer.Length;)
                {
                    var read = reader.Read(buffer, filled, buffer.Length - filled);
                    if (read == 0 && reader.Position == 0)
                    {
                        break;
                    }
                    if (read == 0)
                    {
                        reader.Position = 0;
                    }
                    filled += read;
                }
                DataAvailable?.Invoke(this, new WaveInEventArgs(buffer, buffer.Length));
            }
        }
    }
}

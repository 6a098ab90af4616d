/*
 * Tracks the pitch of live microphone input. Start opens a 16 kHz, 16-bit mono capture. Its
 * DataAvailable handler turns each buffer into samples, runs a normalized autocorrelation, picks a
 * period from the peaks and stores sampleRate / period in _freq. GetPitch clamps that latest
 * frequency to a range and scales it to 0–1. StartRecord and StopRecord depend on the capture that
 * Start creates.
 */
using System;
using UnityEngine;
using NAudio.Wave;

public class Analyzer : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static Analyzer Instance;
    protected bool _disposed;
    WaveInEvent _capture;
    float _freq = 0.0f;
 
    private void Awake()
    {
        if (Instance == null) Instance = this;
    }

    void Start()
    {
        _capture = new WaveInEvent();
       _capture.WaveFormat = new WaveFormat(16000, 16, 1);
        _capture.DataAvailable += (s, args) =>
        {
            // Only the first BytesRecorded bytes hold new audio, so the buffer is sliced before
            // conversion, and each buffer's result overwrites _freq.
            _freq = DetectFrequency(ToFloatArray(args.Buffer[..args.BytesRecorded]), _capture.WaveFormat.SampleRate, true);
        };
    }

    public void OnDestroy()
    {
        Dispose(false);
    }
    
    public void StartRecord()
    {
        _capture.StartRecording();
    }

    #region method

    public void StopRecord()
    {
        _capture.StopRecording();
    }
    

    /// <summary>
    ///  Normalized pitch between min and max
    /// </summary>
    /// <param name="min">第八度的最小频率</param>
    /// <param name="max">第十二度的最大频率</param>
    public float  GetPitch(float min, float max)
    {
        
        if(_freq < min)
        {
            _freq = min;
        }
        if (_freq > max)
        {
            _freq = max;
        }
        
        // Clamping writes back into _freq. With min 110 and max 330, a 220 Hz reading gives 0.5,
        // and a reading at or beyond a bound gives 0 or 1.
        return (_freq - min)/(max - min);
    }
    
    /// <summary>
    /// 原始字节数据转波形数据
    /// </summary>
    /// <param name="bytes">原始字节数据</param>
    /// <returns>波形数据</returns>
    private static float[] ToFloatArray(byte[] bytes)
    {
        var wave = new float[bytes.Length / 2];
        for (var i = 0; i < bytes.Length; i += 2)
        {
            // Each pair of bytes becomes one signed 16-bit sample, and dividing by 32768 scales it
            // into [-1, 1).
            wave[i / 2] = BitConverter.ToInt16(bytes, i) / 32768f;
        }
        return wave;
    }
    
    /// <summary>
    /// 归一化自相关函数
    /// </summary>
    /// <param name="data">波形数据</param>
    /// <returns>自相关函数</returns>
    private static float[] NAC(float[] data)
    {
        var nac = new float[data.Length];

        for (var tau = 0; tau < data.Length; tau++)
        {
            var acf = 0.0f;
            var m = 0.0f;
            var limit = data.Length - tau;
            for (var j = 0; j < limit; j++)
            {
                acf += data[j] * data[j+tau];
                m += data[j] * data[j] + data[j+tau] * data[j+tau];
            }
            // 2·Σx[j]x[j+τ] / Σ(x[j]²+x[j+τ]²) lies in [-1, 1]. Lag 0 gives 1 for any nonzero
            // signal, and a silent window gives 0 instead of dividing by zero. The double loop
            // costs about n²/2 steps per buffer.
            nac[tau] = m != 0 ? 2 * acf / m : 0;
        }
        return nac;
    }
    
    /// <summary>
    /// 基频检测
    /// </summary>
    /// <param name="data">自相关函数</param>
    /// <param name="useInterpolation">是否使用二次插值</param>
    /// <param name="threshold">判断阈值</param>
    /// <returns>采样点</returns>
    private static float Period(float[] data, bool useInterpolation, float threshold = 0.95f)
    {
        var max = 0.0f;
        var maxPos = 0;
        for (var i = 1; i < data.Length; i++)
        {
            max = (data[i] > max) ? data[i] : max;
            maxPos = i;
        }

        // Starting at 1 skips lag 0. The first local peak (not below its left neighbour, above its
        // right) that exceeds threshold × max is the period; with max 0.9 a peak must exceed
        // 0.855.
        for (var i = 1; i < data.Length - 1; i++)
        {
            if(!(data[i] > max * threshold))
            {
                continue;
            }
            if (data[i] >= data[i - 1] && data[i] > data[i + 1])
            {
                if (!useInterpolation)
                {
                    return i;
                }
                else
                {
                    return QuadraticInterpolation(data, i);
                }
            }
        }
        if (!useInterpolation)
        {
            return maxPos;
        }
        return QuadraticInterpolation(data, maxPos);
    }
    
    /// <summary>
    /// 二次插值
    /// </summary>
    /// <param name="data">自相关函数</param>
    /// <param name="index">采样点</param>
    /// <returns>采样点</returns>
    private static float QuadraticInterpolation(float[] data, int index)
    {
        if (index > 0 && index < data.Length - 1)
        {
            var left = data[index - 1];
            var mid = data[index];
            var right = data[index + 1];
            // This is the vertex of the parabola through three points. For 0.8, 1.0 and 0.9 the
            // offset is 0.5·(−0.1)/(−0.3) ≈ 0.17, toward the higher right neighbour.
            return index + 0.5f * (left - right) / (left - 2 * mid + right);
        }
        return index;
    }
    
     // main
    public static float DetectFrequency(float[] data, int sampleRate, bool useInterpolation)
    {
        var nac = NAC(data);
        var period = Period(nac, useInterpolation);
        // A period of 80 samples at 16000 Hz gives 200 Hz.
        return sampleRate / period;
    }

    #endregion

    #region Dispose

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // Guard so that a second call does nothing.
        if (_disposed)
        {
            return;
        }
        _capture.Dispose();
        _disposed = true;
    }
    #endregion
}

using System;

/// <summary>
/// One earnings buffer: value is the extra rate it adds (1 = +100%), remainingTime its seconds
/// left.
/// </summary>
public class EarnBuffer
{
    public float value;
    public double remainingTime;
}

/// <summary>
/// Earnings buffers, kept in SaveData.Buffer: the seconds left of Accelerate and DoubleTimes and
/// the Persistent value. Reading SaveData each time keeps the time that offline earnings use up.
/// </summary>
public class BufferManager : Singleton<BufferManager>
{
    /// <summary>
    /// The speed-up doubles the rate of income.
    /// </summary>
    private const float AccelerateValue = 1f;

    /// <summary>
    /// The earnings drop and the wheel's "5倍收益" make income five times.
    /// </summary>
    private const float DoubleTimesValue = 4f;

    public event Action OnBufferChange;
    public event Action<float> OnBufferCountDown;

    private bool accelerateRunning;
    private bool doubleTimesRunning;

    public void LoadBuffer()
    {
        accelerateRunning = HasBuffer(BufferType.Accelerate);
        doubleTimesRunning = HasBuffer(BufferType.DoubleTimes);
        OnBufferChange?.Invoke();
    }

    public EarnBuffer GetBuffer(BufferType _type)
    {
        switch (_type)
        {
            case BufferType.Accelerate:
                return Timed(SaveData.Buffer.AccelerateTimeSpan, AccelerateValue);
            case BufferType.DoubleTimes:
                return Timed(SaveData.Buffer.MuiltiEarningTimeSpan, DoubleTimesValue);
            default:
                return new EarnBuffer { value = SaveData.Buffer.CurIncreasedPercentage };
        }
    }

    public bool HasBuffer(BufferType _type)
    {
        EarnBuffer buffer = GetBuffer(_type);
        return _type == BufferType.Persistent ? buffer.value > 0 : buffer.remainingTime > 0;
    }

    /// <summary>
    /// A timed buffer gets the seconds added to what is left; the Persistent one adds _value.
    /// </summary>
    public void AddBuffer(BufferType _type, float _value, double _seconds)
    {
        switch (_type)
        {
            case BufferType.Accelerate:
                SaveData.Buffer.AccelerateTimeSpan = (GetBuffer(_type).remainingTime + _seconds).ToString();
                accelerateRunning = true;
                break;
            case BufferType.DoubleTimes:
                SaveData.Buffer.MuiltiEarningTimeSpan = (GetBuffer(_type).remainingTime + _seconds).ToString();
                doubleTimesRunning = true;
                break;
            default:
                SaveData.Buffer.CurIncreasedPercentage += _value;
                break;
        }
        OnBufferChange?.Invoke();
    }

    public void CountDownTime(float _t)
    {
        bool accelerate = CountDown(BufferType.Accelerate, _t);
        bool doubleTimes = CountDown(BufferType.DoubleTimes, _t);

        OnBufferCountDown?.Invoke(_t);

        // A buffer that ran out here or was used up by offline earnings changes the rates.
        if (accelerate != accelerateRunning || doubleTimes != doubleTimesRunning)
        {
            accelerateRunning = accelerate;
            doubleTimesRunning = doubleTimes;
            OnBufferChange?.Invoke();
        }
    }

    private bool CountDown(BufferType _type, float _t)
    {
        double left = GetBuffer(_type).remainingTime;
        if (left <= 0)
        {
            return false;
        }

        left = Math.Max(0, left - _t);
        if (_type == BufferType.Accelerate)
        {
            SaveData.Buffer.AccelerateTimeSpan = left.ToString();
        }
        else
        {
            SaveData.Buffer.MuiltiEarningTimeSpan = left.ToString();
        }
        return left > 0;
    }

    private static EarnBuffer Timed(string _seconds, float _value)
    {
        double left = Convert.ToDouble(_seconds);
        return new EarnBuffer { value = left > 0 ? _value : 0, remainingTime = left };
    }
}

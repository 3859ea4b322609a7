using System;

/// <summary>
/// A DateTime that the save file can hold: its ticks, read back as UTC.
/// </summary>
[Serializable]
public class SerializableDateTime
{
    public long ticks;

    public DateTime ToSystemTime()
    {
        return new DateTime(ticks, DateTimeKind.Utc);
    }

    public void FromSystemTime( DateTime _time )
    {
        ticks = _time.Ticks;
    }
}

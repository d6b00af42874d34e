/*
 * Holds one named chart series. isTime selects whether Move shifts the uint Time array or the
 * float value array, and the indexer reads only value.
 */
using System;
using ZalmeLin.Chart.Pages.Models;

internal class DataSerial
{
  public DataSerial(string name, bool Time = false)
  {
    this.name = name;
    this.isTime = Time;
  }

  public float this[int index]
  {
    get
    {
      return this.value[index];
    }
    set
    {
      this.value[index] = value;
    }
  }

  /// <summary>
  /// Shifts the first RecordCount entries up by MoveCount, copying from the end so no entry is
  /// overwritten before it is copied; MoveCount 2 and RecordCount 3 copy 2→4, 1→3, 0→2.
  /// </summary>
  public void Move(int MoveCount, int RecordCount)
  {
    if (this.isTime)
      for (int index = RecordCount - 1; index >= 0; --index)
        this.Time[MoveCount + index] = this.Time[index];
    else
      for (int index = RecordCount - 1; index >= 0; --index)
        this.value[MoveCount + index] = this.value[index];
  }

  public void SetTime(int i, uint t)
  {
    this.Time[i] = t;
  }

  public uint GetTime(int i)
  {
    return this.Time[i];
  }

  public DateTime DateTime(int i)
  {
    return StockItem.Time_tToDateTime(this.Time[i]);
  }

  public bool isTime;
  public string name;
  public uint[] Time;
  public float[] value;
}

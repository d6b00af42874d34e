/*
 * Holds the time-axis labels accepted so far and rejects any label whose horizontal span would
 * touch or overlap one already kept. Each public member locks the instance, and Add reports
 * whether the label was taken. Labels added first therefore claim space ahead of later ones, and
 * MaxDeep tracks the largest Deep accepted since the last Clear.
 */
using System;
using System.Collections.Generic;

namespace Base.Drawing.Calculus.Timeline
{
    internal class TimeDelimiterCollection
    {
        readonly Dictionary<Int32, TimeDelimiter> _tempIndex = new Dictionary<Int32, TimeDelimiter>();

        private List<TimeDelimiter> _Values;
        public Int32 MaxDeep { get; private set; }
        
        public TimeDelimiterCollection()
        {
            _Values = new List<TimeDelimiter>();
        }
        public void Clear()
        {
            lock (this)
            {
                MaxDeep = 0;
                _Values.Clear();
                _tempIndex.Clear();
            }
        }

        public void ForEach(Action<TimeDelimiter> action)
        {
            lock (this)
            {
                foreach (TimeDelimiter p in _Values) action.Invoke(p);
            }
        }

        public Boolean Add(TimeDelimiter sep)
        {
            lock (this)
            {
                return AddCore(sep);
            }
        }

        private Boolean AddCore(TimeDelimiter sep)
        {
            Boolean can_add = true;
            // A second label for a bar that already has one passes this check only when the stored
            // label has a larger Deep.
            if (_tempIndex.ContainsKey(sep.Index))
            {
                TimeDelimiter current = _tempIndex[sep.Index];
                can_add = current.Deep > sep.Deep;
            }
            if (can_add)
            {
                // Each span runs from OffsetX - Width/2 to OffsetX + Width/2, and spans must be
                // strictly apart. A stored label at 100 with width 80 blocks a new one at 150 but
                // not one at 230. An empty collection accepts any label.
                foreach (TimeDelimiter c in _Values)
                {
                    Double l1 = c.OffsetX - c.Width / 2;
                    Double r1 = l1 + c.Width;
                    Double l2 = sep.OffsetX - sep.Width / 2;
                    Double r2 = l2 + sep.Width;
                    can_add = r1 < l2 || r2 < l1;
                    if (!can_add) break;
                }
                if (can_add)
                {
                    _Values.Add(sep);
                    _tempIndex[sep.Index] = sep;
                    MaxDeep = Math.Max(sep.Deep, MaxDeep);
                }
            }
            return can_add;
        }
    }
}

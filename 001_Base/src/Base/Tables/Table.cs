/*
 * Holds named columns, each a uint time array or a float value array sized to one shared capacity.
 * Columns are added through the string indexer, and raising Capacity reallocates every column,
 * keeping earlier rows only when CopyOnResize is set.
 */
using System.Collections.Generic;
using System;

namespace Base.Tables
{
	internal class Table
	{
		private List<DataSerial> columns;
		/// <summary>
		/// Example: with capacity 100 and RowCount 40, setting Capacity to 200 keeps the 40 rows
		/// only when this is true; otherwise the new arrays start zeroed.
		/// </summary>
		public bool CopyOnResize;
		private int _capacity;
		private bool fixedRowCount;
		public int RowCount { get; set; }

		public int Capacity
		{
			set { SetCapacity(value); }
			get { return _capacity; }
		}

		internal bool IsFixedRowCount
		{
			set { fixedRowCount = value; }
		}

		private void Alloc(DataSerial value)
		{
			if (value.isTime)
				value.Time = new uint[_capacity];
			else
				value.value = new float[_capacity];
		}

		private void Add(DataSerial value)
		{
			if (_capacity > 0)
				Alloc(value);

			columns.Add(value);
		}

		internal DataSerial this[string key]
		{
			get
			{
				foreach (var c in columns)
				{
					if (c.name == key)
						return c;
				}

				return null;
			}
			// An existing name takes the given column's arrays; a new name is written onto the
			// given object, which is then appended and allocated.
			set
			{
				foreach (var c in columns)
				{
					if (c.name == key)
					{
						c.value = value.value;
						c.Time = value.Time;
						return;
					}
				}

				value.name = key;
				Add(value);
			}
		}

		internal DataSerial this[int key]
		{
			get
			{
				if (key < columns.Count)
					return columns[key];
				return null;
			}
		}

		public Table()
		{
			columns = new List<DataSerial>();
		}

		private void SetCapacity(int value)
		{
			// we can increase the capacity because we can assume all tables have the same
			// number of element, etc
			if (value > _capacity)
			{
				_capacity = value;

				foreach (var c in columns)
				{
					if (RowCount > 0)
					{
						uint[] TimeSave = c.Time;
						float[] valueSave = c.value;

						Alloc(c);

						if (CopyOnResize)
						{
							if (!c.isTime)
							{
								float[] temp = c.value;

								for (var i = 0; i < RowCount; i++)
								{
									temp[i] = valueSave[i];
								}
							}
							else
							{
								uint[] temp = c.Time;

								for (var i = 0; i < RowCount; i++)
								{
									temp[i] = TimeSave[i];
								}
							}
						}
					}
					else
					{
						Alloc(c);
					}
				}
			}
			else
			{
				// increase could be managed a reduction is more tough...
				if (value == _capacity)
					return;

				// Only a shrink to zero or below acts: rows reset and float arrays are dropped. A
				// smaller positive size keeps the current arrays.
				if (value <= 0)
				{
					RowCount = 0;
					_capacity = 0;

					foreach (var c in columns)
					{
						c.value = null;
					}
				}
			}
		}

		public float this[int index, int field]
		{
			get
			{
				var s = columns[field];
				return s.value[index];
			}
		}

		public void ClearRows()
		{
			RowCount = 0;

			// Storage above 5120 rows is released, so the next Capacity set allocates fresh
			// arrays.
			if (_capacity > 1024 * 5)
				SetCapacity(0);
		}
	}
}

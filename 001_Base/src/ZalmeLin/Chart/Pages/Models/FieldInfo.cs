/*
 * Describes a field by Id, name, FieldType and an Increase flag.
 */
using System;

namespace ZalmeLin.Chart.Pages.Models
{
	public class FieldInfo
	{
		public byte ID;
		public string Name;
		public FieldType Type;
		public bool Increase;
	}
}

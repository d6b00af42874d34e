/*
 * Abstract base over DataProductor with one static FeedException event shared by every subclass
 * and instance.
 */
using System;
using Base.DataSet.Producer;

namespace Base.Services
{
	internal abstract class BaseProductor : DataProductor
	{
		public static event EventHandler<ExceptionEventArgs> FeedException;
	}
}

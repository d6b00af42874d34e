/*
 * Checks with xUnit that TrendComputer.ComputeTrend gives Up, Down or Equal when its first
 * argument is above, below or equal to its second.
 */
using Base.DataSet;
using Base.Util;
using Xunit;

namespace ZalmeLin.Tests
{
	public class TrendTests
	{
		[Fact]
		public void TrendFollowsTheCloseAgainstThePreviousClose()
		{
			Assert.Equal(DataSetTrend.Up, TrendComputer.ComputeTrend(10.5, 10.0));
			Assert.Equal(DataSetTrend.Down, TrendComputer.ComputeTrend(9.5, 10.0));
			Assert.Equal(DataSetTrend.Equal, TrendComputer.ComputeTrend(10.0, 10.0));
		}
	}
}

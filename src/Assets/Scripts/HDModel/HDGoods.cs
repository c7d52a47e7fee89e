/*
 * Holds a currency's current amount and its running totals gained and spent, each in a
 * SecValueInt64; Reset sets all three to zero.
 */
namespace HDModel
{
	//재화: 보유량과 누적 획득량, 누적 사용량
	public class HDGoods
	{
		private SecValueInt64 mValue = new SecValueInt64();
		private SecValueInt64 mGet = new SecValueInt64();
		private SecValueInt64 mUsed = new SecValueInt64();

		public long Value { get { return mValue.Value; } set { mValue.Value = value; } }
		public long Get { get { return mGet.Value; } set { mGet.Value = value; } }
		public long Used { get { return mUsed.Value; } set { mUsed.Value = value; } }

		public void Reset()
		{
			Value = 0;
			Get = 0;
			Used = 0;
		}
	}
}

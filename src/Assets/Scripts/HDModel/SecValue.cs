/*
 * Each class keeps its number only as value XOR key, draws a fresh random key on every set, and
 * XORs the two back on every read. The float class applies this to the float's 32-bit pattern.
 * Constructors store zero, so a new object reads 0.
 */
namespace HDModel
{
	//값을 메모리에 그대로 두지 않고 쓸 때마다 새 키로 XOR 해 둔다 (생성자의 인자는 키 교체 주기였던 값, 여기서는 쓸 때마다 교체)
	public class SecValueInt32
	{
		private int mKey;
		private int mData;

		public SecValueInt32(float keyTime = 0f) { Value = 0; }

		public int Value
		{
			get { return mData ^ mKey; }
			set { mKey = System.Random.Shared.Next(); mData = value ^ mKey; }
		}

		public static implicit operator int(SecValueInt32 v) { return v.Value; }
	}

	public class SecValueInt64
	{
		private long mKey;
		private long mData;

		public SecValueInt64(float keyTime = 0f) { Value = 0; }

		public long Value
		{
			get { return mData ^ mKey; }
			set { mKey = System.Random.Shared.NextInt64(); mData = value ^ mKey; }
		}

		public static implicit operator long(SecValueInt64 v) { return v.Value; }
		/// <summary>
		/// Converting a long builds a new object, so assigning a long to a SecValueInt64 variable
		/// replaces the object instead of changing the one already held.
		/// </summary>
		public static implicit operator SecValueInt64(long v) { SecValueInt64 s = new SecValueInt64(); s.Value = v; return s; }
	}

	public class SecValueFloat
	{
		private int mKey;
		private int mData;

		public SecValueFloat(float keyTime = 0f) { Value = 0f; }

		public float Value
		{
			get { return System.BitConverter.Int32BitsToSingle(mData ^ mKey); }
			set { mKey = System.Random.Shared.Next(); mData = System.BitConverter.SingleToInt32Bits(value) ^ mKey; }
		}

		public static implicit operator float(SecValueFloat v) { return v.Value; }
	}
}

namespace Model
{
	//실행 중인 앱 (이 어셈블리 파일) 의 해시: 서버로 보내 바뀐 클라이언트를 가려낸다
	public static class HDAppCheck
	{
		private static string mCode;

		public static void Init()
		{
			byte[] file = System.IO.File.ReadAllBytes(typeof(HDAppCheck).Assembly.Location);
			mCode = System.Convert.ToHexString(System.Security.Cryptography.MD5.HashData(file)).ToLowerInvariant();
		}

		public static string GetCode()
		{
			return mCode;
		}
	}
}

namespace HDModel
{
	//클라우드 저장, 불러오기 결과 (CloudSaveManager 가 DataManager 에 알린다)
	public enum CloudResultCode
	{
		SaveSuccess,
		SaveFailed,
		LoadSuccess,
		LoadFailed,
		LessPlayTime,
	}
}

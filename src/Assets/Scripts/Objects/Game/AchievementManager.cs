/// 전투 효과음 번호 (TitleScript 에서 HDSound 에 등록한 DefineEnum.SoundType 번호).
public static class AchievementManager
{
    public enum Sound
    {
        Hit1 = (int)DefineEnum.SoundType.MonsterDamage1,
        Hit2 = (int)DefineEnum.SoundType.MonsterDamage2,
        hit_4 = (int)DefineEnum.SoundType.MissileDamage,
    }
}

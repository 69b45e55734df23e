/// <summary>
/// A handful of one monster type that an NPC tool drops into battle: how many, when the first
/// one comes and the time between the next ones.
/// </summary>
public class HandfulMonster
{
    public MonsterTemplate mTemplate;

    public int mNumbers;

    public float mStartTime;

    public float mIntervalTime;

    public HandfulMonster()
    {
    }

    public HandfulMonster(MonsterTemplate template, int numbers, float startTime, float intervalTime)
    {
        mTemplate = template;
        mNumbers = numbers;
        mStartTime = startTime;
        mIntervalTime = intervalTime;
    }
}

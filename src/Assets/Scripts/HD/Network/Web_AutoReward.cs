/*
 * A Web_GetAutoReward whose base is always given a null callback.
 */
namespace LanviRex
{
    public class Web_AutoReward : Web_GetAutoReward
    {
        public Web_AutoReward() : base(null)
        {
        }
    }
}

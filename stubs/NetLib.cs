// Stand-in for the NetLib mod library: buffs are given on this machine, with nothing sent over a network.
using RoR2;

namespace NetLib.BuiltIns
{
    public static class SendBuff
    {
        public static void AddTimedBuff(CharacterBody body, BuffIndex buff, float duration, int count)
        {
            for (int i = 0; i < count; i++)
            {
                body.AddTimedBuff(buff, duration);
            }
        }
    }
}

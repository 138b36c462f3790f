// Stand-in for the generated On.RoR2 hooks: each handler is handed the next one as orig, the last
// added running first.
namespace On.RoR2
{
    public static class BodyCatalog
    {
        public delegate void orig_Init();

        public delegate void hook_Init(orig_Init orig);

        public static event hook_Init Init;

        internal static void Run(orig_Init orig)
        {
            foreach (hook_Init hook in Init?.GetInvocationList() ?? new hook_Init[0])
            {
                orig_Init next = orig;
                orig = () => hook(next);
            }
            orig();
        }
    }
}

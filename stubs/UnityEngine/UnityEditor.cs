// Stand-in for the UnityEditor namespace. Three in-game test scripts (Sim_HeroSkillTest, SkillAutoUseCheck,
// SkillUseCheckPassiveAttack) open it with a using directive but call none of its members; a namespace
// exists for the compiler only through a type, so it holds the editor's EditorApplication, empty.
namespace UnityEditor
{
    public static class EditorApplication
    {
    }
}

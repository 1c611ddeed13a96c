/*
 * Lists the textures for the compose screen as path/null pairs: the large texture of TOP_HERO_ID
 * plus the small texture of every owned hero.
 */
using System.Collections.Generic;
using Compose;

public static class ComposeAssets
{
	public const int TOP_HERO_ID = 10100020;

	public static KeyValuePair<string, object>[] GetPaths()
    {
        // Filled from the end with pre-decrement. With 3 heroes, count 4 puts TOP_HERO_ID at index
        // 3 and the heroes at 2, 1 and 0.
        int count = 1 + UserDataManager.Heroes.Count;
        KeyValuePair<string, object>[] pathList = new KeyValuePair<string, object>[count];
        pathList[--count] = new KeyValuePair<string, object>(HeroUtil.GetTexturePath(TOP_HERO_ID, CharacterData.CHARA_TEX_SIZE.L_SIZE), null);
        foreach (var hero in UserDataManager.Heroes)
        {
            pathList[--count] = new KeyValuePair<string, object>(HeroUtil.GetTexturePath(hero.Value.hero_id, CharacterData.CHARA_TEX_SIZE.S_SIZE), null);
        }
        return pathList;
    }
}

/*
 * Static query helpers over object lists, mostly filtering by activeSelf and by position bounds
 * tied to Global.limitRange, plus small sprite, raycast and audio-pool lookups. The enemy checks
 * read each object's Enemy component and its mModel.step, so every object passed to them must
 * carry an Enemy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.SpriteGame;
using UnityEngine;

public class ValriroUtil {
    /// <summary>
    /// Matches within a 0.6-wide square centred on pos, edges included, and ignores z. For pos (1,
    /// 2) it accepts x from 0.7 to 1.3 and y from 1.7 to 2.3, and it returns the first match in
    /// list order or null.
    /// </summary>
    public static GameObject getObjWithPos(List<Transform> objs, Vector3 pos) {
        var newObjs = objs.Where(x => x.gameObject.activeSelf 
                                    && x.position.x >= pos.x - 0.3f && x.position.x <= pos.x + 0.3f
                                    && x.position.y >= pos.y - 0.3f && x.position.y <= pos.y + 0.3f);
        if (newObjs.Count() > 0) {
            return newObjs.First().gameObject;
        }

        return null;
    }

    /// <summary>
    /// True when an active enemy on the given step lies strictly between posx and
    /// Global.limitRange. With posx 2 and limitRange 6.5, an enemy at exactly 6.5 does not count.
    /// </summary>
    public static bool isShoot(List<GameObject> objs, int step,float posx){
        if(objs.Where(x=>x.activeSelf && x.GetComponent<Enemy>().mModel.step ==step
                       && x.transform.position.x < Global.limitRange && x.transform.position.x > posx).Count()>0){
            return true;
        }
        return false;
    }

    /// <summary>
    /// The upper bound is posx + traX: posx 1 and traX 3 accept x strictly between 1 and 4.
    /// </summary>
    public static bool isShootNear(List<GameObject> objs, int step,float posx, float traX) {
        if (objs.Where(x => x.activeSelf && x.GetComponent<Enemy>().mModel.step == step 
                       && x.transform.position.x < posx+traX && x.transform.position.x > posx)
            .Count() > 0){
            return true;
        }
        return false;
    }

    /// <summary>
    /// Keeps active objects with x strictly inside (-6.5, 6.5) at the default limitRange.
    /// </summary>
    public static List<GameObject> getListActive(List<GameObject> objs) {
        return objs.Where(x => x.activeSelf 
                          && x.transform.position.x < Global.limitRange 
                          && x.transform.position.x > -Global.limitRange).ToList();
    }

    public static List<GameObject> getListEnemies(List<GameObject> objs) {
		return objs.Where(x => x.activeSelf).ToList();
	}

	/// <summary>
	/// Returns the first sprite under the Resources path whose name matches exactly. If none
	/// matches, it returns the Sprite created before the loop rather than null.
	/// </summary>
	public static Sprite getSpritePath(string path, string name) {
		Sprite[] sprites = Resources.LoadAll<Sprite>(path);
		Sprite tempSprite = new Sprite();
		for (int i = 0; i < sprites.Length; i++)
			if (sprites[i].name.Equals(name)) {
				tempSprite = sprites[i];
				break;
			}
		return tempSprite;
	}

	/// <summary>
	/// Color is a struct, so the copy is edited and assigned back, changing only alpha.
	/// </summary>
	public static void visibleSprite(Transform img, float a) {
		Color color = img.GetComponent<SpriteRenderer>().color;
		color.a = a;
		img.GetComponent<SpriteRenderer>().color = color;
	}

    /// <summary>
    /// Returns the first hit in array order with the given tag, or null. An empty array or a first
    /// hit without a collider returns null without checking the rest.
    /// </summary>
    public static Transform getRayCastObj(RaycastHit2D[] hits, string tag) {
        if (hits.Length > 0 && hits[0].collider != null) {
            for (int i = 0; i < hits.Length; i++) {
                if (hits[i].transform.tag.Equals(tag)) {
                    return hits[i].transform;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// True when at least limit active pooled audio objects are named exactly soundName, so a limit
    /// of 0 always returns true.
    /// </summary>
    public static bool isAudioExit(string soundName, int limit)
    {
        var newObjs = ObjectPoolerManager.Instance.AudioPooler.PooledObjects.Where
            (
                x => x.activeSelf
                && x.name.Equals(soundName)
            ).ToList();

        if(newObjs.Count >= limit) {
            return true;
        }
        return false;
    }
}

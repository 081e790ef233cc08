/*
 * Wraps Resources.Load so sprites can be fetched by Resources-relative path.
 */
using UnityEngine;

public class GameTools : MonoBehaviour {

  public  static Sprite GetSpriteByPath(string path)
    {
        return Resources.Load<Sprite>(path);
    }
}

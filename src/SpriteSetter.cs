/*
 * Assigns one sprite to every listed renderer in a single call.
 */
using UnityEngine;


public class SpriteSetter : MonoBehaviour
{
    [SerializeField] SpriteRenderer[] sprites;

    public void Set(Sprite _sprite)
    {
        foreach (var s in sprites)
            s.sprite = _sprite;
    }
}

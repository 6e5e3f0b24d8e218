/*
 * Shows the sprite passed to Init on a serialized SpriteRenderer.
 */
using UnityEngine;

public class LoadedItem : MonoBehaviour
{

    [SerializeField]
    private SpriteRenderer image;

    public void Init(Sprite item)
    {
        image.sprite = item;
    }

}

/*
 * Shows an entity's icon on one sprite renderer, taking it from the builder's entity when built
 * through an EntityBuilder and from the entity data otherwise.
 */
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Entities;

public class HouseView : MonoBehaviour, IEntityView {
    [SerializeField]
    private SpriteRenderer TargetImage;

    public void SetImage(Sprite _sprite) {
        if (TargetImage != null)
            TargetImage.sprite = _sprite;
    }
    public void SetFlip(bool _isFlipped) {
        if (TargetImage != null)
            TargetImage.transform.localScale = _isFlipped ? new Vector3(-1, 1, 1) : Vector3.one;
    }
    public void Init(EntityBase _base, EntityData _data) {
        EntityBuilder builder = _base as EntityBuilder;
        if (builder == null) {
            SetImage(_data.icon);
        } else {
            SetImage(builder.Entity.icon);
        }
    }
}

/*
 * Turns each change in the player's items into a visual effect. Negative counts become HUD "use"
 * particles. Positive counts pick a display mode from the item's category settings, then either
 * send particles straight to the HUD, open a popup, or spawn bouncing icon pieces that each pass
 * their share to Drop when their animation ends. Awake subscribes to the item and active-player
 * events and publishes the static Instance, and OnDestroy removes both handlers. Static helpers
 * map a transform, or the mouse position when it is null, to world, screen or camera-ray points.
 */
using System.Linq;
using System;
using System.Collections;
using Mimenia.SDK.Items;
using UnityEngine;

public class DropContainer : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened container wins.
    /// </summary>
    public static DropContainer Instance;
    public GameObject DropItemPrefab;
    public RectTransform r;


    /// <summary>
    /// Time.time of the last active-player change, read by Check.
    /// </summary>
    private float time;

	void Awake () {
        r = GetComponent<RectTransform>();
        Mimenia.SDK.Player.Current.Items.ItemUpdatedEventEnd += OnItemUpdate;
	    Mimenia.SDK.Player.OnActiveChanged += PlayerOnOnActiveChanged;
        Instance = this;
    }

    void OnDestroy () {
        Mimenia.SDK.Player.Current.Items.ItemUpdatedEventEnd -= OnItemUpdate;
        Mimenia.SDK.Player.OnActiveChanged -= PlayerOnOnActiveChanged;
    }

    private void PlayerOnOnActiveChanged(Mimenia.SDK.Player player)
    {
        time = Time.time;
    }

    /// <summary>
    /// True for the two seconds after the active player last changed.
    /// </summary>
    private bool Check()
    {
        return Time.time - time < 2;
    }

    private void OnItemUpdate(int id, int count, GameObject _object, DisplayType _type, bool _isFirst)
    {
        // Hidden returns before the sign test, so it suppresses use particles as well as drop
        // effects.
        if (_type== DisplayType.Hidden)
            return;

        if (count == 0)
            return;

        // A negative count means items were consumed, so Use gets the positive amount.
        if (count < 0)
        {
            Use(id, -count, _object);
        }
        else
        {

            // Nonzero only when the camera restrictions include the LocalSpace flag.
            var isLocal = (GameCamera.GetRestrictions() & CameraRestrictions.LocalSpace) > 0;
            var item = ItemDatabase.instance[id];
            var categorySettings = ItemDatabase.instance.categorySettings.Find(t => t.category == item.Category);
            // An Automatic request takes the category's own effect. When that effect is also
            // Automatic, a Unique item that is not arriving for the first time becomes DoNotShow.
            if (_type == DisplayType.Automatic)
                switch (categorySettings.DropEffect)
                {
                    case DisplayType.Automatic:
                        _type = _isFirst || item.Category != ItemCategory.Unique ? categorySettings.DropEffect : DisplayType.DoNotShow;
                        break;
                    default:
                        _type = categorySettings.DropEffect;
                        break;
                }
            // In local camera space only Unique items may open the popup; other items fall back to
            // Normal.
            if (item.Category != ItemCategory.Unique && isLocal&& _type== DisplayType.Popup)
                _type = DisplayType.Normal;

            switch (_type)
            {
                case DisplayType.Normal:
                // DoNotShow still reaches Drop, so the HUD resource particles still play.
                case DisplayType.DoNotShow:
                    {
                        Drop(id, count, _object);
                    }
                    break;
                case DisplayType.Popup:
                    {
                        ItemDropInterface.instance.Show(id, count);
                    }
                    break;


                case DisplayType.Drop:
                    {
                        // For example, count 10 gives min(10,4)=4 parts of 10/4=2 with scale
                        // clamped up to 0.7. Count 90 gives 6 parts of 15 at scale 1, and count
                        // 300 gives 20 clamped to 6 parts of 50 at scale 2.
                        var _partsCount = count < 30 ? Mathf.Min(count, 4) : Mathf.Clamp(Mathf.RoundToInt(count / 15f), 1, 6);
                        var _partSize = Mathf.Max(1, count / _partsCount);
                        var _size = count > 1 ? Mathf.Clamp(_partSize / 15f, 0.7f, 2) : 1;

                        AudioController.Play("sparkles");
                        for (int i = _partsCount; i > 0; i--)
                        {


                            // Without a prefab a bare object is created, and the missing
                            // SpriteRenderer is added below.
                            var _part = DropItemPrefab != null ? Instantiate(DropItemPrefab) : new GameObject();
                            var _trans = _part.transform;
                            _trans.position = _object != null ? GetWorldPoint(_object.transform) : GameCamera.instance.GetPivot();
                            _trans.localScale = Vector3.one * _size;
                            // Turns the piece toward the active camera, then tilts it by a random
                            // roll.
                            Billboard.ApplyBillboardRotation(_trans, GameCamera.CameraActive);
                            _trans.Rotate(new Vector3(0, 0, UnityEngine.Random.Range(-15f, 15f)), Space.Self);

                            var _spriteRenderer = _part.GetComponentInChildren<SpriteRenderer>();
                            if (_spriteRenderer == null)
                            {
                                _spriteRenderer = _part.AddComponent<SpriteRenderer>();
                                _spriteRenderer.material = Materials.Get(MaterialType.Sprite);
                            }
                            _spriteRenderer.sprite = item.icon;

                            // A particle material shows the whole texture, so offset and scale
                            // crop it to the icon's rectangle inside the atlas.
                            var _particleSystem = _part.GetComponent<ParticleSystemRenderer>();
                            if (_particleSystem != null)
                            {
                                _particleSystem.material.mainTexture = item.icon.texture;
                                var _uv = item.icon.UVs();
                                _particleSystem.material.mainTextureOffset = _uv.min;
                                _particleSystem.material.mainTextureScale = _uv.size;
                            }

                            // The coroutine runs on a component on the piece itself, not on this
                            // container.
                            var _monoBase = _part.AddComponent<MonoBase>();
                            _monoBase.StartCoroutine(DropAnimation(_trans, item, _partSize));
                        }
                    }
                    break;
            }
        }
    }


    /// <summary>
    /// Simple ballistic motion: velocity is integrated with gravity of -8 per second. The floor is
    /// the lower of the start height and zero. Each landing scales velocity by bounceFriction, so
    /// falling at -5 bounces up at 1 while sideways speed keeps 80%.
    /// </summary>
    private IEnumerator DropAnimation(Transform _trans, ItemData _item, int _partSize)
    {
        var life = UnityEngine.Random.Range(1.5f, 2.5f);
        var time = 0f;
        var speed = new Vector3(UnityEngine.Random.Range(-1.3f, 1.3f), UnityEngine.Random.Range(3f, 6f), UnityEngine.Random.Range(-1.3f, 1.3f));
        var gravity = new Vector3(0, -8f, 0);
        var bounceFriction = new Vector3(0.8f, -0.2f, 0.8f);
        var angleSpeed = new Vector3(0, 0, UnityEngine.Random.Range(-15f, 15f));

        var baseSpeed = speed.sqrMagnitude;
        var baseScale = _trans.localScale;
        var floorLevel = Mathf.Min(_trans.position.y, 0);

        TweenScaleMulti.Begin(_trans.gameObject, 0.3f, baseScale,
            Vector3.zero,
            new Vector3(1.3f, 1.3f, 1f),
            Vector3.one);
        while (time < life)
        {
            _trans.localPosition += speed * Time.deltaTime;
            // Spin scales with current speed squared over the launch speed squared, so it slows as
            // the piece loses energy.
            _trans.Rotate(angleSpeed * Time.deltaTime * (speed.sqrMagnitude / baseSpeed));
            speed += gravity * Time.deltaTime;

            // Requiring downward speed keeps one landing from firing again while the piece rises
            // after a bounce.
            if (_trans.localPosition.y <= floorLevel && speed.y < -0.01f)
            {
                TweenScaleMulti.Begin(_trans.gameObject, 0.3f, baseScale,
                    Vector3.one,
                    new Vector3(1.1f, 0.8f, 1f),
                    new Vector3(0.95f, 1.1f, 1f),
                    Vector3.one);
                // Snapping just below the floor holds the piece at floor level after the landing.
                _trans.localPosition = _trans.localPosition.SetY(-0.01f + floorLevel);
                speed = Vector3.Scale(speed, bounceFriction);

            }

            time += Time.deltaTime;
            yield return null;
        }

        // The extra frame comes before the shrink tween starts.
        yield return null;

        // Shrinks the piece to zero over 0.3 seconds, and the wait below lets that finish before
        // the pop.
        TweenScaleMulti.Begin(_trans.gameObject, 0.3f, baseScale,
            Vector3.one,
            new Vector3(1.1f, 1.1f, 1f),
            Vector3.one,
            Vector3.zero);

        yield return new WaitForSeconds(0.3f);
        AudioController.Play("pop");
        // Each piece hands only its partSize to the HUD, starting from its own position, before it
        // is destroyed.
        Drop(_item.id, _partSize, _trans.gameObject);
        ClickerObjectBase.PlayPuff(_trans.position, "Puff");
        Destroy(_trans.gameObject);
    }


    public void Drop(int id, int count, GameObject _object)
    {
        // The player's current total for this item goes to the HUD together with the amount
        // gained.
        var sum = Mimenia.SDK.Player.Current.Items.ItemCount(id);
        HUD.instance.SetupResourceParticles(id, GetPoint(_object != null ? _object.transform : null), count, sum);

    }

    public void Use(int id, int count, GameObject _object)
    {
        HUD.instance.SetupResourceParticles(id, GetPoint(_object != null ? _object.transform : null), count);
    }


    /// <summary>
    /// A null transform maps the mouse to a nav coordinate. A UI element maps to the point 100
    /// units along the active camera's ray through its screen position. Any other transform gives
    /// its world position.
    /// </summary>
    public static Vector3 GetPoint(Transform _object)
    {
        if (_object == null)
            return GameCamera.instance.ScreenPointToNavCoord(Input.mousePosition, GameCamera.CameraActive);

        if (_object is RectTransform)
        {

            var _screenPos = RectTransformUtility.WorldToScreenPoint(HUD.Camera, _object.position);
            return GameCamera.CameraActive.ScreenPointToRay(_screenPos).GetPoint(100);
        }


        return _object.position;
    }

    /// <summary>
    /// Unlike GetPoint, a UI element is mapped onto the nav surface, not to a fixed distance from
    /// the camera.
    /// </summary>
    public static Vector3 GetWorldPoint(Transform _object)
    {
        Vector3 _screenPos;
        if (_object == null)
            _screenPos = Input.mousePosition;
        else if (_object is RectTransform)
            _screenPos = RectTransformUtility.WorldToScreenPoint(HUD.Camera, _object.position);
        else
            return _object.position;
        return GameCamera.instance.ScreenPointToNavCoord(_screenPos, GameCamera.CameraActive);
    }

    /// <summary>
    /// Gives the point 100 units along the active camera's ray through the object's screen point.
    /// </summary>
    public static Vector3 GetCameraPoint(Transform _object)
    {
        return GameCamera.CameraActive.ScreenPointToRay(GetScreenPoint(_object)).GetPoint(100);
    }

    /// <summary>
    /// UI elements are projected with the HUD camera, and world objects with the active game
    /// camera.
    /// </summary>
    public static Vector3 GetScreenPoint(Transform _object)
    {
        Vector3 _screenPos;
        if (_object == null)
            _screenPos = Input.mousePosition;
        else if (_object is RectTransform)
            _screenPos = RectTransformUtility.WorldToScreenPoint(HUD.Camera, _object.position);
        else
            _screenPos = RectTransformUtility.WorldToScreenPoint(GameCamera.CameraActive, _object.position);

        return _screenPos;
    }



}

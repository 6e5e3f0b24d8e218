/*
 * Population hint window, refreshed on every open. It shows the city name only when a billboard
 * exists. It shows the current count (population plus incomplete population) against the limit,
 * and switches on the attention image and text once the count reaches the limit. The last awakened
 * instance is kept in a static field.
 */
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Population;
using UnityEngine;
using UnityEngine.UI;

public class UIHintInterface : WindowBase
{
    [SerializeField] protected Text titleText;
    
    [SerializeField] private RectTransform hintTransform;
    [SerializeField] private Transform hintBG;
    
    [SerializeField] private Text currentCountText;
    [SerializeField] private Text maxCountText;
    
    [SerializeField] private Text attentionText;
    [SerializeField] private SpriteToggle attentionImage;

    public static UIHintInterface Instance;

    protected override void Awake()
    {
        Instance = this;
        base.Awake();
    }

    public void Init()
    {
        // With no current player there is nothing to show, so the window closes itself.
        if (Player.Current == null)
        {
            Debug.LogError("Player.Current");
            this.Close();
            return;
        }
        if (CityBillboard.Instance != null)
        {
            titleText.text = CityBillboard.Instance.CityName;
            titleText.enabled = true;
        }
        else
        {
            titleText.enabled = false;
        }
        
        int currentCount = Player.Current.Population.Value
                           + IncompletePopulationInfo.Value;
        int maxCount =  Player.Current.Population.Limit;
        
        currentCountText.text = currentCount.ToString();
        maxCountText.text = maxCount.ToString();

        // Example: 48 settled plus 2 incomplete against a limit of 50 gives 50 >= 50, so the
        // attention state shows.
        bool isAttention = currentCount >= maxCount;
        attentionImage.Active = isAttention;
        attentionText.text = isAttention ? Language.Get("attention_text_people") : Language.Get("default_text_people");
    }

    public override void OnOpen()
    {
        Init();
    }
}

/*
 * Row of inspector references for one tourist: name and status texts, an avatar, and two task
 * images, each with its own status image; Init sets none of them.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class TouristLine : MonoBehaviour
{
    [SerializeField] private Text touristName;
    [SerializeField] private Text touristStatus;
    [SerializeField] private Image touristAvatar;
    [SerializeField] private Image touristTaskFirst;
    [SerializeField] private Image touristTaskFirstStatus;
    [SerializeField] private Image touristTaskSecond;
    [SerializeField] private Image touristTaskSecondStatus;
    
    public void Init()
    {
        
    }
}

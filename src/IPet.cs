/*
 * Component holding a pet's sprite and name, set in the inspector.
 */
using UnityEngine;

public class IPet : MonoBehaviour
{
    [SerializeField]
    public Sprite Image;
    [SerializeField]
    public string Name;
}

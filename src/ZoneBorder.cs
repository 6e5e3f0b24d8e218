/*
 * Shows the serialized trans object while this component is enabled and hides it while disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZoneBorder : MonoBehaviour
{
    [SerializeField, HideInInspector] private Transform trans;

    private void OnEnable()
    {
        trans.gameObject.SetActive(true);
    }

    private void OnDisable() => trans.gameObject.SetActive(false);
}

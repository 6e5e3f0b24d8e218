/*
 * While the roulette is rolling, resets this object's rotation to identity after other updates,
 * also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]

public class LookDown : MonoBehaviour
{
    void LateUpdate()
    {
        if (UIRoulette.rolling)
            transform.rotation = Quaternion.Euler(Vector3.zero);
    }

    public static void Apply(Transform _transform)
    {
        _transform.rotation = Quaternion.Euler(Vector3.zero);
    }
}

/*
 * Declares ShopPackTester, a MonoBehaviour with no members.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;


public class ShopPackTester:MonoBehaviour
{
}

/*
 * Empty component that ShopWebHandle adds to a hidden object to run its download coroutines.
 */
using Eldeto.Public.UiShop;
using UnityEngine;

public class ShopWebLoadXml : MonoBehaviour
{
}

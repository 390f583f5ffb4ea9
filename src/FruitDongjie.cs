/*
 * Empty component: it declares no fields or methods, so adding it changes no behaviour.
 */
using UnityEngine;

public class FruitDongjie : MonoBehaviour
{
}

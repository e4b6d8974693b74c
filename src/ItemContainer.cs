/*
 * Links a scene object to the item asset that pickup code reads.
 */
using UnityEngine;

public class ItemContainer : MonoBehaviour
{
    public ItemProperties itemProperties;
}

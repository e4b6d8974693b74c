/*
 * Item data for a gem, adding its kind and its quality tier.
 */
using UnityEngine;

public class GemProperties : ItemProperties
{
    public GemType gemType;
    public GemLevel gemLevel;
}

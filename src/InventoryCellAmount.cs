/*
 * Counts items stacked in an inventory cell and shows the count, leaving the label blank for
 * counts of one or less.
 */
using UnityEngine;
using TMPro;

public class InventoryCellAmount : MonoBehaviour
{
    public int maxAmount;
    TextMeshProUGUI text;
    private int amount;

    void Awake()
    {
        text = GetComponent<TextMeshProUGUI>();
    }

    void Start()
    {

    }

    public void IncrementStack()
    {
        amount++;
        if (amount > 1)
            text.SetText(amount.ToString());
        else
            text.SetText("");
    }

    public void IncrementStack(int amount)
    {
        this.amount += amount;
        if (this.amount > 1)
            text.SetText(this.amount.ToString());
        else
            text.SetText("");
    }

    public void DecrementStack()
    {
        amount--;
        if (amount > 1)
            text.SetText(amount.ToString());
        else
            text.SetText("");

        // At zero or below, the parent cell object is destroyed; for example, DecrementStack(3) on
        // a stack of 2 gives -1.
        if (amount <= 0)
            Destroy(transform.parent.gameObject);
    }

    public void DecrementStack(int amount)
    {
        this.amount -= amount;
        if (this.amount > 1)
            text.SetText(this.amount.ToString());
        else
            text.SetText("");

        if (this.amount <= 0)
            Destroy(transform.parent.gameObject);
    }

    /// <summary>
    /// The increment methods never check maxAmount; this is the only place it is compared.
    /// </summary>
    public bool IsAtMax()
    { return amount >= maxAmount; }

    public bool IsSingle()
    { return amount == 1; }

    /// <summary>
    /// The setter changes the count without updating the label.
    /// </summary>
    public int Amount
    { get { return amount; } set { amount = value; } }
}

/*
 * Holds the serializable fields name, content, price, reward and icon so Unity can edit and save
 * them.
 */
using UnityEngine;

[System.Serializable]
public class StoreData
{
    public string name;
    public string content;
    public int price;
    public int reward;
    public Sprite icon;
}

/*
 * Holds one ball's number, name, price and open and used flags as a serializable record, set all
 * at once by the constructor and printed as labelled text by ToString.
 */
using System;

[Serializable]
public class Ball
{
    public int num;
    public string name;
    public int price;
    public bool isOpen;
    public bool isUsed;


    public Ball(int Num, string Name,int Price, bool open, bool used)
    {
        num = Num;
        name = Name;
        price = Price;
        isOpen = open;
        isUsed = used;
    }


    public override string ToString()
    {
        return "num " + num + " name " + name + " price " + price + " isOpen " + isOpen + " isUsed " + isUsed;
    }
}

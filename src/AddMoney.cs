/// <summary>
/// Plain holder pairing a gold amount with a gem amount, both public.
/// </summary>
public class AddMoney
{
    public int Gold;
    public int Gem;
    public AddMoney()
    {
    }
    public AddMoney(int _Gold, int _Gem)
    {
        Gold = _Gold; Gem = _Gem;
    }
};

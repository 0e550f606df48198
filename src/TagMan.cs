/// <summary>
/// Remote reward values. Nothing fetches them here, so they keep the values Facebook_Control
/// falls back to.
/// </summary>
public static class TagMan {

    public static int FB_logreward_money = 10000;
    public static int FB_logreward_gold = 25;
    public static int FB_invite_reward = 25;
    public static int FB_energy_gift = 1;
    public static int FB_Like_reward = 5000;
}

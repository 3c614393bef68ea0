/*
 * Shared hub of Action fields that other code assigns and invokes; each stays null until something
 * is assigned, and ActionStoryPost carries a bool.
 */
using System;

public class EventManager : Singleton<EventManager>
{
    public Action ActionGoldRefresh;
    public Action ActionHeroinChangeHair;
    public Action ActionHeroinChangeDress;
    public Action ActionHeroinChangeAcc;
    public Action ActionBuyChip;
    public Action ActionBuyHeroinItem;
    public Action ActionDeSelectItem;
    public Action ActionTalkTouch;
    public Action ActionItemBuy;
    public Action<bool> ActionStoryPost;
}

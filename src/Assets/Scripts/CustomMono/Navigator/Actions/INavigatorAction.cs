/*
 * A step a Navigator runs, with the queue of remaining actions passed by reference.
 */
using System.Collections.Generic;

public interface INavigatorAction
{
    void RunAction(Navigator navigator, ref Queue<INavigatorAction> actionQueue);
}

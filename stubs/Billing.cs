// Stand-in for the store's billing service: every purchase answers unpaid. Only a test's own call,
// through the internal answerPaid that the tests alone can see, makes it answer paid.
using UnityEngine;

public static class Billing
{
    internal static bool answerPaid;

    public static bool Buy(string product)
    {
        Debug.Log("purchase " + product + (answerPaid ? ": paid" : ": unpaid"));
        return answerPaid;
    }
}

// Stand-in for the native rating dialog: prints that it was asked and answers 1 ("not rated") unless
// a test sets answer itself.
using System;

public static class DialogController
{
    public static int answer = 1;

    public static void ShowPingLun(string appId, Action<int> onComplete)
    {
        Console.WriteLine("rating dialog for " + appId + ": answer " + answer);
        onComplete(answer);
    }
}

/*
 * Members are before, after and none; subtractFeed equals before and addFeed equals after.
 */
using Newtonsoft.Json;
using System.Windows.Forms;

namespace QPlusLib;

public enum beforeAfterPump
{
    before,
    after,
    none,
    Before = before,
    beforepump = before,
    subtractFeed = before,
    addFeed = after,
}

/*
 * Replies of the "28" stake game. The room pump sets the properties from the message values in
 * declaration order, so that order is the wire layout; each handler hands the reply to
 * TwentyEightClient. Lists travel as Format28 strings.
 */
namespace Protocol
{
    /// <summary>
    /// Each message value fills the property at its position, so here value 0 is serverID, value 1
    /// is coins and value 2 is currentID; adding or moving a property shifts every later value onto
    /// the wrong one.
    /// </summary>
    public class Rlt28GoRoomStart : RltProtocolBase
    {
        public string serverID { get; set; }
        public string coins { get; set; }
        public int currentID { get; set; }
        public override void handler() { TwentyEightClient.instance.RltGoRoomStart(this); }
    }

    /// <summary>
    /// The first three values match Rlt28GoRoomStart's in name, type and order; five more follow,
    /// with stake and stakes as two separate long values.
    /// </summary>
    public class Rlt28GoRoomGaming : RltProtocolBase
    {
        public string serverID { get; set; }
        public string coins { get; set; }
        public int currentID { get; set; }
        public int activeClientID { get; set; }
        public int round { get; set; }
        public long stake { get; set; }
        public long stakes { get; set; }
        /// <summary>
        /// This one string holds pairs of seat and ball ids, to be split with Format28.
        /// </summary>
        public string clientIDAndBallsID { get; set; }
        public override void handler() { TwentyEightClient.instance.RltGoRoomGaming(this); }
    }

    public class Rlt28PlayerComeIn : RltProtocolBase
    {
        public int clientID { get; set; }
        public string serverID { get; set; }
        /// <summary>
        /// Here coins is a long, but a string in the room replies. The pump passes each value to
        /// the setter as it arrives, so a value whose type does not fit makes the decode throw.
        /// </summary>
        public long coins { get; set; }
        public override void handler() { TwentyEightClient.instance.RltPlayerComeIn(this); }
    }

    public class Rlt28PlayerLeave : RltProtocolBase
    {
        public int clientID { get; set; }
        public override void handler() { TwentyEightClient.instance.RltPlayerLeave(this); }
    }

    public class Rlt28StartGame : RltProtocolBase
    {
        /// <summary>
        /// Two values: the seat that acts first, then the id of the hidden ball.
        /// </summary>
        public int firstActID { get; set; }
        public int hideBallID { get; set; }
        public override void handler() { TwentyEightClient.instance.RltStartGame(this); }
    }

    public class Rlt28ChangeTurn : RltProtocolBase
    {
        public int currentID { get; set; }
        public override void handler() { TwentyEightClient.instance.RltChangeTurn(this); }
    }

    /// <summary>
    /// Four values, in order focusID, coins, ballID, isALLIN; Rlt28Raise carries the same first
    /// three positions with stake in place of coins.
    /// </summary>
    public class Rlt28Call : RltProtocolBase
    {
        public int focusID { get; set; }
        public long coins { get; set; }
        public int ballID { get; set; }
        public bool isALLIN { get; set; }
        public override void handler() { TwentyEightClient.instance.RltCall(this); }
    }

    public class Rlt28Raise : RltProtocolBase
    {
        public int focusID { get; set; }
        public long stake { get; set; }
        public int ballID { get; set; }
        public override void handler() { TwentyEightClient.instance.RltRaise(this); }
    }

    public class Rlt28Fold : RltProtocolBase
    {
        /// <summary>
        /// Only one value: the seat id, even though it is named currentID.
        /// </summary>
        public int currentID { get; set; }
        public override void handler() { TwentyEightClient.instance.RltFold(this); }
    }

    public class Rlt28ShowScore : RltProtocolBase
    {
        public int hideBallID { get; set; }
        public override void handler() { TwentyEightClient.instance.RltShowScore(this); }
    }

    public class Rlt28Result : RltProtocolBase
    {
        public int winnerID { get; set; }
        /// <summary>
        /// winCoins is a string, unlike the long coins of Rlt28Call.
        /// </summary>
        public string winCoins { get; set; }
        public override void handler() { TwentyEightClient.instance.RltResult(this); }
    }
}

/*
 * Requests of the "28" stake game, sent on the room of PlayerIOBlackJackRoomSessionManager. getBall
 * asks the server to deal this seat one more public ball with the call or raise.
 */
namespace Protocol
{
    public class Req28Call : ReqProtocolBase
    {
        long coins;
        bool isALLIN;
        bool getBall;
        public Req28Call(long coins, bool isALLIN, bool getBall)
        {
            this.coins = coins;
            this.isALLIN = isALLIN;
            this.getBall = getBall;
        }
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            connection.Send(MsgType.Req28Call.ToString(), coins, isALLIN, getBall);
        }
    }

    public class Req28Raise : ReqProtocolBase
    {
        long stake;
        bool getball;
        public Req28Raise(long stake, bool getball)
        {
            this.stake = stake;
            this.getball = getball;
        }
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            connection.Send(MsgType.Req28Raise.ToString(), stake, getball);
        }
    }

    public class Req28Fold : ReqProtocolBase
    {
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            connection.Send(MsgType.Req28Fold.ToString());
        }
    }

    public class Req28ShowScore : ReqProtocolBase
    {
        public override void SendMsg(PlayerIOClient.Connection connection)
        {
            connection.Send(MsgType.Req28ShowScore.ToString());
        }
    }
}

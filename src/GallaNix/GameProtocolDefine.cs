namespace GallaNix
{
    using System.Collections.Generic;
    using UNO;
    #region Unity to PS4

#region event
    /// <summary>
    /// Draw card after timeout
    /// </summary>
    [System.Serializable]
    public class MobileDrawCard
    {
        /// <summary>
        /// Each entry is a byte index, so a list can address at most 256 distinct cards.
        /// </summary>
        public List<byte> IndexOfGuids;
    } 
    /// <summary>
    /// After Dog challenge draw 4 enter drop-in status
    /// </summary>
    [System.Serializable]
    public class MobileDropInLoaded
    {

    }

    /// <summary>
    /// EnterGame is a timeout action.
    /// Dog will post when enter into game playing scene.
    /// </summary>
    [System.Serializable]
    public class MobileEnterGame
    {
    }

    /// <summary>
    /// EnterTitleScreen is a timeout action.
    /// Dog will post when enter into PressStart screen or on received console reset or constraint.
    /// </summary>
    [System.Serializable]
    public class MobileEnterTitleScreen : PL_MessageBase
    {
        /// <summary>
        /// Passes controller input state to PL_MessageBase, unlike the other mobile messages, which
        /// carry only their own fields.
        /// </summary>
        public MobileEnterTitleScreen( GamepadInput.GamePad.Button _btn, GamepadInput.GamePad.Trigger _trigger, GamepadInput.GamePad.Axis _axis, float _XOffset = 0, float _YOffset = 0 ) : base( _btn, _trigger, _axis, _XOffset, _YOffset ) { }

    }

    /// <summary>
    /// Choose seven after timeout
    /// </summary>
    [System.Serializable]
    public class MobileChooseSeven
    {
        public byte Position;

        public MobileChooseSeven( Deck_Enum _position )
        {
            // The seat is sent as its Deck_Enum value narrowed to a byte.
            Position = ( byte ) _position;
        }

    }

    /// <summary>
    /// Choose wild after timeout
    /// </summary>
    [System.Serializable]
    public class MobileChooseWild
    {
        public byte Color;
        public WildType Type;
    }

    /// <summary>
    /// Stack or challenge a draw 4
    /// </summary>
    [System.Serializable]
    internal class MobileChallengeDraw4
    {
        public StackOrChallengeType Type;
        public bool Param;
        public byte IndexOfGuid;
        /// <summary>
        /// The default of 255 is the byte maximum, used when the caller passes no card index.
        /// </summary>
        public MobileChallengeDraw4( StackOrChallengeType _type, bool _param, byte _indexOfGuid = 255 )
        {
            Type = _type;
            Param = _param;
            IndexOfGuid = _indexOfGuid;
        }
    }
#endregion

    /// <summary>
    /// PlayCard after timeout
    /// </summary>
    [System.Serializable]
    public class MobilePlayCard
    {
        public byte IndexOfGuid;
    }

    /// <summary>
    /// SelectCard after timeout
    /// </summary>
    [System.Serializable]
    public class MobileSelectCard
    {
        public byte IndexOfGuid;
    }

    /// <summary>
    /// turn transition timeout
    /// </summary>
    [System.Serializable]
    public class MobileTurnTransition
    {
        public TransitionOp Op;
        public byte IndexOfGuid;
        /// <summary>
        /// A card index of 0 is sent when none is supplied.
        /// </summary>
        public MobileTurnTransition( TransitionOp _op, byte _indexOfGuid = 0 )
        {
            Op = _op;
            IndexOfGuid = _indexOfGuid;
        }
    }
#endregion
}

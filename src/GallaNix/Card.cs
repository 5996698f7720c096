/*
 * Drives one pooled card object: ThemeManager supplies it, initialize binds it to a game, an owner
 * and a CardDef, HOTween tweens or Animator triggers move it, and Destroy sends it back to the
 * pool. Selection, the highlight glow and the drop shadow are linked, because showing the glow
 * hides the shadow and removing the glow fades the shadow back in. Animator-driven draws and
 * HOTween flights both end in onFlyToTarget, which raises OnFlyToTargetHandle after the delay
 * stored in m_flyToTargetEndDelay. Materials switch between normal, dark and gray versions by turn
 * status, and touch events are passed to the owning Player.
 */
using DG.Tweening;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using Sequence = Holoville.HOTween.Sequence;
using System;
using System.Collections;
using GallaNix.GamePlay;
using UnityEngine;

namespace GallaNix
{
    /// <summary>
    /// Ordering for sorting hands comes entirely from CardDef.CompareTo, so two cards compare equal
    /// exactly when their definitions do.
    /// </summary>
    public class Card : MonoBehaviour, IComparable<Card>
    {
        public AudioSource m_ChooseCardAudio;
        public AudioSource m_NagativeCardAudio;
        public bool m_isTeaser = false;
        public const float SPEED_DEALING = 0.6f;

        public const float SPEED_PLAYING = 0.4f;

        private string LogTag = "Card";

        private float m_angle = 180;
        private float m_flipSpeed = 360;
        /// <summary>
        /// A value of 32 means the card is not shaking. ShakeAroundForward drops it to 16 and
        /// Update counts it back up one step per frame.
        /// </summary>
        private int m_shakeTimes = 32;
        /// <summary>
        /// Degrees of Z rotation applied on each shake frame.
        /// </summary>
        private float m_shackeMaxAngle = 3;

        private float speed;

        private bool inFlipping;

        private bool animationEndFired;

        private bool movePileAnimationFired;

        /// <summary>
        /// Supplied by ThemeManager in initialize and needed by setCardMesh and SwitchColor, so
        /// those must not run on a card that has not been initialized.
        /// </summary>
        private ICardLogic cardLogic;

        private TransformData fromTransform;

        private TransformData targetTransform;

        public UIDepth Depth { get; private set; }

        public CardDef Def { get; private set; }

        public bool Choosing { get; protected set; }

        public static event EventHandler<EventArgs> onPlayCardAnimationEnd;

        public GameManager Game
        {
            get
            {
                return this.game;
            }
            set
            {
                this.game = value;
            }
        }

        public Player OwnPlayer
        {
            get
            {
                return this.m_ownPlayer;
            }
            set
            {
                this.m_ownPlayer = value;
            }
        }

        public FUNCTIONAL functional
        {
            get
            {
                return this.Def.Functional;
            }
        }

        private Player m_ownPlayer;

        private GameManager game;

        private GameObject m_cardShadow;

        public void SwapDef(CardDef _def)
        {
            Def = _def;
        }

        public static Card CreateCard()
        {
            // Returns a pooled card with no game, owner, definition or card logic, so the caller
            // must call initialize before using it.
            GameObject cardObj = ThemeManager.Instance.GetCard();
            Card card = cardObj.gameObject.GetComponent<Card>();
            return card;
        }

        public static Card CreateCard(GameManager _gameManager, Player _player, CardDef _cardDef, bool _isTeaser = false)
        {
            GameObject cardObj = ThemeManager.Instance.GetCard();
            Card card = cardObj.gameObject.GetComponent<Card>();
            card.initialize(_gameManager, _player, _cardDef, _isTeaser);
            return card;
        }

        public void Destroy()
        {
            // Removing the highlight first also fades the shadow back in, so the pooled object
            // goes back with its shadow visible.
            this.doRemoveHighlight();
            // Stops any running position or rotation tween, so it cannot keep moving the object
            // after it has been reused.
            HOTween.Kill(base.transform);
            // Only has an effect if the card is still selected. Passing false skips the position
            // update, which would need OwnPlayer before it is cleared on the next lines.
            this.UnselectMe(false);
            this.Game = null;
            this.OwnPlayer = null;
            this.Def = null;
            this.fromTransform = null;
            this.targetTransform = null;
            // m_cardShadow is not cleared here, so a recycled card keeps its shadow child and
            // addShadow will not add a second one.
            gameObject.Recycle();
        }

        public bool IsTouchEnabled
        {
            set
            {
                // Input depends on the BoxCollider, so disabling it makes the card ignore presses,
                // clicks and drags.
                base.transform.GetComponent<BoxCollider>().enabled = value;
            }
        }

        /// <summary>
        /// The order matters. Depth, shadow and touch state are set first, and cardLogic must be
        /// registered before realInit, because realInit builds the mesh through cardLogic and reads
        /// OwnPlayer and game.card_deck, so neither game nor p may be null.
        /// </summary>
        public void initialize(GameManager game, Player p, CardDef def, bool isTeasrCard = false)
        {
            this.game = game;
            this.m_ownPlayer = p;
            Def = def;
            Choosing = false;
            Depth = base.gameObject.GetComponent<UIDepth>();
            addShadow();
            // New cards start with input off, and the card stays untouchable until something sets
            // IsTouchEnabled to true.
            IsTouchEnabled = false;
            this.cardLogic = ThemeManager.Instance.GetCardLogic(isTeasrCard);
            this.cardLogic.RegisterCardLogic(this);
            this.m_isTeaser = isTeasrCard;
            this.realInit();
        }

        public void SetDepth(int _depth)
        {
            Depth.Depth = _depth;
        }

        private void realInit()
        {
            this.setCardMesh();
            // The owner's out-of-turn status picks the dark or normal material, and
            // UpdateCardMaterialWithPlayer may override it for partner and other players.
            UpdateCardMaterialWithPlayer(OwnPlayer.IsOutTurnStatus());
            // The card starts at the deck's world position and rotation, so the later draw tweens
            // or animations move it out of the deck.
            base.transform.position = game.card_deck.transform.position;
            base.transform.rotation = game.card_deck.transform.rotation;
            base.transform.localScale = new Vector3(1f, 1f, 1f);
            // It is parented to the owner after its world pose has been set, so Unity keeps that
            // world pose and only the local values change.
            base.transform.parent = this.m_ownPlayer.transform;
            Util.SetRenderLayer(gameObject, m_ownPlayer.PlayerTag);
            // Builds the object name from the bottom deck entry and the definition's description.
            this.gameObject.name = "card_" + CardDef.DeckDictionary[Deck_Enum.bottom] + "_" + Def.describe();
        }

        /// <summary>
        /// Starts a 16-frame shake that Update plays out. Calls made while a shake is already
        /// running are ignored, and the sound only plays if it is not already playing.
        /// </summary>
        public void ShakeAroundForward(bool _needSound)
        {
            if (m_shakeTimes < 32)
            {
                return;
            }
            if (_needSound && !m_NagativeCardAudio.isPlaying)
            {
                m_NagativeCardAudio.Play();
            }
            m_shakeTimes = 16;
        }

        /// <summary>
        /// Jumps the counter to its idle value, so Update stops applying shake rotations on the
        /// next frame.
        /// </summary>
        private void stopShaking()
        {
            if (m_shakeTimes < 32)
            {
                m_shakeTimes = 32;
            }
        }

        private void Update()
        {
            if (inFlipping)
            {
                // Rotates around the local Y axis at m_flipSpeed degrees per second until the
                // accumulated m_angle passes 180, then clears the flag.
                if (m_angle <= 180)
                {
                    m_angle += m_flipSpeed * Time.deltaTime;
                    transform.Rotate(0, (m_flipSpeed * Time.deltaTime), 0, Space.Self);
                }
                else
                {
                    inFlipping = false;
                }
            }

            if (m_shakeTimes < 32)
            {
                float rotateAngle;
                // The pattern +3, -3, -3, +3 sums to zero over every four frames. With the counter
                // going from 16 to 31, that gives four complete wiggles, and the card ends at the
                // rotation it had before the shake.
                switch (m_shakeTimes % 4)
                {
                    case 0:
                        rotateAngle = m_shackeMaxAngle;
                        break;
                    case 1:
                        rotateAngle = -m_shackeMaxAngle;
                        break;
                    case 2:
                        rotateAngle = -m_shackeMaxAngle;
                        break;
                    case 3:
                        rotateAngle = m_shackeMaxAngle;
                        break;
                    default:
                        rotateAngle = 0;
                        break;
                }
                transform.Rotate(0, 0, rotateAngle, Space.Self);
                m_shakeTimes++;
            }
        }

        /// <summary>
        /// Adds the shadow child only once per object. The early return keeps a reused pooled card
        /// from getting duplicate shadows.
        /// </summary>
        private void addShadow()
        {
            if (null != m_cardShadow)
            {
                return;
            }
            Vector3 shadowScale = Vector3.zero;
            m_cardShadow = ThemeManager.Instance.GetPrefabByFullUrl("Theme/Common/GFX/Card_Shadow_Mid");
            // Despite its name, this is used as the local position and places the shadow 0.025
            // along the card's local Z axis.
            shadowScale = new Vector3(0f, 0f, 0.025f);

            if (null != m_cardShadow)
            {
                m_cardShadow.name = "shadow";
                m_cardShadow.transform.parent = transform;
                m_cardShadow.transform.rotation = Quaternion.Euler(Vector3.zero);
                m_cardShadow.transform.localScale = new Vector3(0.88f, 0.9f, 0.9f);
                m_cardShadow.transform.localPosition = shadowScale;
                // Sets the shadow to black at 0.75 alpha. cardShadowFadeIn uses the same alpha as
                // its target, so the look after a fade matches the look at creation.
                m_cardShadow.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(0, 0, 0, 0.75f));
            }
        }

        public void HideOrShowCardShadow(bool _isShow)
        {
            if (null != m_cardShadow)
            {
                // Acts only when the requested state differs from the current one. Repeated show
                // calls therefore do not restart the fade-in.
                if (_isShow && !m_cardShadow.activeSelf || !_isShow && m_cardShadow.activeSelf)
                {
                    m_cardShadow.SetActive(_isShow);
                    if (_isShow)
                    {
                        cardShadowFadeIn();
                    }
                }
            }
        }

        private void cardShadowFadeIn(float _duration = 1f)
        {
            if (null != m_cardShadow)
            {
                Renderer cardShadowRenderer = m_cardShadow.GetComponent<MeshRenderer>();
                Material mat = cardShadowRenderer.material;
                // The alpha is reset to 0 before DOTween fades it to 0.75, so every fade-in starts
                // from fully transparent.
                mat.SetColor("_Color", new Color(0, 0, 0, 0));
                mat.DOFade(0.75f, "_Color", _duration);
            }
        }

        /// <summary>
        /// Sets Choosing and applies the selection only the first time. UpdateSelectMe re-applies
        /// it to an already chosen card, for example after the hand size has changed.
        /// </summary>
        public void SelectMe(bool _isOutTurn, bool _isUpdatePos, bool _needAudio)
        {
            if (!Choosing)
            {
                Choosing = true;
                selectMe(_isOutTurn, _isUpdatePos, _needAudio);
            }
        }

        public void UpdateSelectMe(bool _isOutTurn, bool _isUpdatePos, bool _needAudio)
        {
            if (Choosing)
            {
                selectMe(_isOutTurn, _isUpdatePos, _needAudio);
            }
        }

        private void selectMe(bool _isOutTurn, bool _isUpdatePos, bool _needAudio)
        {
            game.ShowOrHideThemeDescPage(Def.ThemeAction);
            if (_isUpdatePos)
            {
                if (_needAudio)
                {
                    m_ChooseCardAudio.Play();
                }

                // The selected slot depends on this card's index and the hand count. With 7 cards
                // and this card at index 2, GetCardSelectedPosition gets (7, 2, owner).
                int index = m_ownPlayer.cards.FindIndex((c) => { return c == this; });

                CardPosition position = Util.GetCardSelectedPosition(m_ownPlayer.cards.Count, index, m_ownPlayer);
                // Only the position is tweened, over 0.1 s, so the card keeps its current rotation
                // while it lifts to the selected slot.
                updateCardPosition(position.p, 0.1f);
            }

            // The glow is shown only when the owner is in turn. Out-of-turn selection moves the
            // card but leaves it unlit.
            if (!_isOutTurn)
            {
                doShowHighlight();
            }
        }

        /// <summary>
        /// Does nothing unless the card is selected. It stops any shake, optionally tweens the card
        /// back to its normal slot with position and rotation over 0.1 s, and then removes the
        /// glow.
        /// </summary>
        public void UnselectMe(bool _isUpdatePos = false)
        {
            if (Choosing)
            {
                Choosing = false;
                stopShaking();
                if (_isUpdatePos)
                {
                    int index = m_ownPlayer.cards.FindIndex((c) => { return c == this; });

                    CardPosition position = Util.GetCardNormalPosition(m_ownPlayer.cards.Count, index, m_ownPlayer);
                    updateCardPosition(position.p, position.q, 0.1f);
                }

                doRemoveHighlight();
            }
        }

        public void Highlight()
        {
            doShowHighlight();
        }

        public void DestroyHighlight()
        {
            doRemoveHighlight();
        }

        public void SetActive(bool flag)
        {
            base.gameObject.SetActive(flag);
        }

        public void SwitchColor(COLORS _color)
        {
            GameObject cardSurfacePrefab = null;
            // The card logic decides whether a new surface exists for the colour. When it returns
            // one, the surface is parented to the card with its local transform reset, so it lines
            // up exactly with the card body.
            bool b = cardLogic.SwapCardSurface(_color, ref cardSurfacePrefab);
            if (b && null != cardSurfacePrefab)
            {
                cardSurfacePrefab.transform.SetParent(this.transform);
                cardSurfacePrefab.transform.localPosition = Vector3.zero;
                cardSurfacePrefab.transform.localRotation = Quaternion.identity;
                cardSurfacePrefab.transform.localScale = Vector3.one;
            }
        }

        private void setCardMesh()
        {
            cardLogic.SetCardMeshAndMatiral();
        }

        /// <summary>
        /// Kills any running tween on the transform before starting a new one, so two tweens never
        /// fight over position. With _curve false the move is a plain ease-out tween. Otherwise the
        /// position follows a three-point path.
        /// </summary>
        public void MoveCard(Vector3 p, Quaternion r, float _duration, bool _curve = true)
        {
            HOTween.Kill(transform);
            if (!_curve)
            {
                TweenParms parms = new TweenParms();
                parms.Prop("position", p);
                parms.Prop("rotation", r);
                parms.Ease(EaseType.EaseOutQuad);
                HOTween.To(transform, _duration, parms);
            }
            else
            {
                Vector3[] path = new Vector3[3]; ;

                Vector3 fromPos = this.transform.position;
                Vector3 toPos = p;
                // The path passes through start, midpoint and target, and position and rotation
                // both use ease-in quadratic easing.
                Vector3 middle = 0.5f * (fromPos + toPos);

                path[0] = fromPos;
                path[1] = middle;
                path[2] = toPos;

                PlugVector3Path _v3 =new PlugVector3Path(path, EaseType.EaseInQuad);
                PlugQuaternion _quaternion = new PlugQuaternion(r, EaseType.EaseInQuad);
                TweenParms parms = new TweenParms();
                // ClosePath(false) keeps the path open, so the card stops at the target instead of
                // looping back to its start.
                parms.Prop("position", _v3.ClosePath(false));
                parms.Prop("rotation", _quaternion);
                HOTween.To(transform, _duration, parms);
            }
        }

        public void MoveStraight(Vector3 _to_position, Quaternion _to_rotation, float _duration)
        {
            HOTween.Kill(transform);
            TweenParms parms = new TweenParms();
            parms.Prop("position", _to_position);
            parms.Prop("rotation", _to_rotation);
            parms.Ease(EaseType.EaseOutQuad);
            HOTween.To(transform, _duration, parms);
        }

        /// <summary>
        /// Works like the curved branch of MoveCard, but the caller's reference point replaces the
        /// midpoint and pulls the path toward it. For example, a point above the line between start
        /// and target makes the card arc.
        /// </summary>
        public void MoveCurve(Vector3 _to_position, Quaternion _to_rotation, float _duration, Vector3 _reference_pos)
        {
            HOTween.Kill(transform);
            Vector3[] path = new Vector3[3];

            Vector3 _startPos = this.transform.position;
            path[0] = _startPos;
            path[1] = _reference_pos;
            path[2] = _to_position;

            PlugVector3Path _v3 = new PlugVector3Path(path, EaseType.EaseInQuad);
            PlugQuaternion _quaternion = new PlugQuaternion(_to_rotation, EaseType.EaseInQuad);
            TweenParms parms = new TweenParms();
            parms.Prop("position", _v3.ClosePath(false));
            parms.Prop("rotation", _quaternion);
            HOTween.To(transform, _duration, parms);
        }

        private void positionDone()
        {

        }

        /// <summary>
        /// A duration of 0 or less skips the tween and snaps the card to the target at once. Either
        /// way positionDone runs afterwards.
        /// </summary>
        public void updateCardPosition(Vector3 p, Quaternion r, float _duration)
        {
            HOTween.Kill(transform);
            if (_duration > 0)
            {
                TweenParms parms = new TweenParms();
                parms.Prop("position", p);
                parms.Prop("rotation", r);
                parms.Ease(EaseType.EaseOutQuad);
                parms.OnComplete(new TweenDelegate.TweenCallback(this.positionDone));
                HOTween.To(transform, _duration, parms);
            }
            else
            {
                transform.position = p;
                transform.rotation = r;
                positionDone();
            }
        }

        /// <summary>
        /// Moves only the position and has no zero-duration shortcut, so a duration of 0 is handed
        /// straight to HOTween.
        /// </summary>
        public void updateCardPosition(Vector3 p, float _duration)
        {
            HOTween.Kill(transform);
            TweenParms parms = new TweenParms();
            parms.Prop("position", p);
            parms.Ease(EaseType.EaseOutQuad);
            parms.OnComplete(new TweenDelegate.TweenCallback(this.positionDone));
            HOTween.To(transform, _duration, parms);
        }

        /// <summary>
        /// Assigns the owner only to a card that has none, and never replaces an existing owner.
        /// </summary>
        public void CheckOwner(Player _player)
        {
            if (OwnPlayer == null)
            {
                OwnPlayer = _player;
            }
        }

        // fly pile card from center to player`s card
        public void FlyToTarget(TransformData _from, TransformData _target, float _duration = 0.4f, float _endDelay = 0f)
        {
            // The card is first placed at the given start pose, so the flight always begins from
            // _from whatever the card's previous position was.
            transform.position = _from.position;
            transform.rotation = _from.rotation;
            transform.localScale = _from.localScale;

            // Stored in a field because onFlyToTarget runs later, when the tween completes, and
            // reads it there.
            m_flyToTargetEndDelay = _endDelay;

            Vector3 move_to = _target.position;
            Quaternion rotate_to = _target.rotation;

            TweenParms moveToParms = null;
            // The sequence holds one linear tween with a single loop, so the card makes one trip
            // and onFlyToTarget fires when it arrives.
            Sequence shakeSequence = new Sequence(new SequenceParms().Loops(1, LoopType.Yoyo));
            moveToParms = new TweenParms().Prop("position", move_to).Prop("rotation", rotate_to).Ease(EaseType.Linear).OnComplete(this.onFlyToTarget);
            shakeSequence.Append(HOTween.To(base.transform, _duration, moveToParms));
            shakeSequence.Play();
        }

        public delegate void FlyToTargetHandle(Card _card);
        /// <summary>
        /// Called with this card when a flight or draw animation has finished, after any end delay.
        /// </summary>
        public FlyToTargetHandle OnFlyToTargetHandle;
        private float m_flyToTargetEndDelay = 0f;
        /// <summary>
        /// The shared end point for HOTween flights and the Animator end events. It fades the
        /// shadow back in, then raises OnFlyToTargetHandle either at once or from a coroutine when
        /// an end delay is set.
        /// </summary>
        private void onFlyToTarget()
        {
            HideOrShowCardShadow(true);
            if (m_flyToTargetEndDelay > 0f)
            {
                StartCoroutine(onFlyToTargetDelay(m_flyToTargetEndDelay));
            }
            else
            {
                if (null != this.OnFlyToTargetHandle)
                {
                    this.OnFlyToTargetHandle(this);
                }
            }
        }

        IEnumerator onFlyToTargetDelay(float _delay)
        {
            // Uses real time, so the delay does not change with Time.timeScale.
            yield return new WaitForSecondsRealtime(_delay);
            if (null != this.OnFlyToTargetHandle)
            {
                this.OnFlyToTargetHandle(this);
            }
        }

        // fly pile card from deck to player`s card
        public void FlyToTarget(TransformData _target, float _duration = 0.4f, float _endDelay = 0f)
        {
            // Unlike the overload that takes _from, this flight starts from wherever the card is
            // now.
            m_flyToTargetEndDelay = _endDelay;

            Vector3 move_to = _target.position;
            Quaternion rotate_to = _target.rotation;

            TweenParms moveToParms = null;
            Sequence shakeSequence = new Sequence(new SequenceParms().Loops(1, LoopType.Yoyo));
            moveToParms = new TweenParms().Prop("position", move_to).Prop("rotation", rotate_to).Ease(EaseType.Linear).OnComplete(this.onFlyToTarget);
            shakeSequence.Append(HOTween.To(base.transform, _duration, moveToParms));
            shakeSequence.Play();
        }

        public void FlyToTarget(CardPosition _target, float _duration = 0.4f, float _endDelay = 0f)
        {
            // Same flight as the other overloads, with the target pose read from CardPosition's p
            // and q.
            m_flyToTargetEndDelay = _endDelay;
            TweenParms moveToParms = null;
            Sequence shakeSequence = new Sequence(new SequenceParms().Loops(1, LoopType.Yoyo));
            moveToParms = new TweenParms().Prop("position", _target.p).Prop("rotation", _target.q).Ease(EaseType.Linear).OnComplete(this.onFlyToTarget);
            shakeSequence.Append(HOTween.To(base.transform, _duration, moveToParms));
            shakeSequence.Play();
        }

        /// <summary>
        /// Static, so the last landing offset is shared by all cards and each played card lands
        /// relative to the card before it.
        /// </summary>
        private static float positionX = 0.0f;
        private static float positionZ = 2.5f;
        /// <summary>
        /// Largest jump allowed between two successive landing offsets. The value is compared
        /// squared in PlayPlayCardAnimation.
        /// </summary>
        private const float maxDistance = 4.0f / 3.0f;

        private void PlayCard(Animator animator)
        {
            animationEndFired = false;
            movePileAnimationFired = false;

            Vector3 deckPos;
            Vector3 cardPos;
            // Hands of more than 20 cards use a different pair of deck and hand reference points.
            if (m_ownPlayer.cards.Count <= 20)
            {
                deckPos = new Vector3(3.465f, 2.92f, -6.633f);
                cardPos = new Vector3(-2.52f, 2.82f, -6.46f);
            }
            else
            {
                deckPos = new Vector3(4.3f, 3.474f, -6.81f);
                cardPos = new Vector3(-2.49f, 3.09f, -6.354f);
            }

            float deckToHandDistance = Vector3.Distance(cardPos, deckPos);
            float cardToHandDistance = Vector3.Distance(transform.position, cardPos);

            // Gives the card's distance to the hand point as a fraction of the deck-to-hand
            // distance. A card at cardPos gives 0, and a card as far away as the deck gives 1.
            float weight = cardToHandDistance / deckToHandDistance;
            PlayPlayCardAnimation(weight, animator);
        }

        private static bool p = false;

        public static void ResetAnimationPosition()
        {
            positionX = 0.0f;
            positionZ = 2.5f;
        }

        private void PlayPlayCardAnimation(float weight, Animator animator)
        {
            float rand1, rand2;
            // Normal cards get a random landing offset, X in [-2.5, 2.5] and Z in [0, 5]. Other
            // cards always use the centre (0, 2.5).
            if (functional == FUNCTIONAL.normal)
            {
                rand1 = UnityEngine.Random.Range(-2.5f, 2.5f);
                rand2 = UnityEngine.Random.Range(0.0f, 5.0f);
            }
            else
            {
                rand1 = 0f;
                rand2 = 2.5f;
            }
            float rand3 = UnityEngine.Random.Range(0.0f, 1.0f);

            // Squared distances are compared, so no square root is needed. If the new point is at
            // least 4/3 from the previous one, it is pulled halfway back. For example, previous
            // (0, 2.5) and new (2, 2.5) are 2 apart, so the card lands at (1, 2.5).
            if ((positionX - rand1) * (positionX - rand1) + (positionZ - rand2) * (positionZ - rand2) >= (maxDistance * maxDistance))
            {
                rand1 = (positionX + rand1) / 2.0f;
                rand2 = (positionZ + rand2) / 2.0f;
            }

            positionX = rand1;
            positionZ = rand2;

            // Passes the distance weight, landing offset and random tilt to the Animator as
            // floats, then fires the trigger.
            animator.SetFloat("Distance", weight);
            animator.SetFloat("PositionX", rand1);
            animator.SetFloat("PositionZ", rand2);
            animator.SetFloat("RotationX", rand3);
            if (m_ownPlayer.cards.Count <= 20)
            {
                animator.SetTrigger("PlayBottom");
            }
            else
            {
                animator.SetTrigger("PlayBottom");
            }
        }

        private void flyCompleteHandler(bool _drawOrPlay, bool _dealCard = false)
        {
            if (this.m_ownPlayer == null)
            {
                return;
            }
        }

        private void DealingMoveHandCardsForWord()
        {

        }

        private void PunishMoveHandCardsForWord()
        {
        }

        private void PlayHandCardsMovingAnimation()
        {
        }

        public void DealWithAnimation(float _endDelay = 0f)
        {
            DrawWithAnimation(_endDelay);
        }

        /// <summary>
        /// Chooses the draw animation by screen type. The Animator later calls one of the
        /// *AnimationEnd methods, which all lead to onFlyToTarget.
        /// </summary>
        public void DrawWithAnimation(float _endDelay = 0f)
        {
            if (Util.IsUsePhoneScreen)
            {
                triggerCardAnimation("DrawBottom_02", _endDelay);
                return;
            }
            triggerCardAnimation("DrawBottom_03", _endDelay);
        }

        private void triggerCardAnimation(string _trigger, float _endDelay = 0f)
        {
            // The shadow is hidden for the whole animation and comes back in onFlyToTarget.
            HideOrShowCardShadow(false);
            // Must be set before the trigger fires, because the Animator's end event reads it
            // through onFlyToTarget.
            m_flyToTargetEndDelay = _endDelay;
            Animator animator = gameObject.GetComponent<Animator>();
            animator.SetTrigger(_trigger);
        }

        /// <summary>
        /// Each of these end methods is a separate entry point to onFlyToTarget, with no extra
        /// logic of its own.
        /// </summary>
        public void DealCardAnimationEnd()
        {
            onFlyToTarget();
        }

        public void DrawAndKeepAnimationEnd()
        {
            onFlyToTarget();
        }

        public void DrawCardAnimationEnd()
        {
            onFlyToTarget();
        }

        public void DrawAndPlayAnimationEnd()
        {
            onFlyToTarget();
        }

        public void PunishCardAnimationEnd()
        {
            onFlyToTarget();
        }

        public void FadeAndHideThemeCard(float _duration)
        {
            // Reads the CardMesh renderer under the first child, so the card prefab must keep that
            // layout.
            Renderer cardsPicRenderer = transform.GetChild(0).Find("CardMesh").GetComponent<SkinnedMeshRenderer>();
            Material mat = cardsPicRenderer.material;

            mat.color = new Color(1f, 0f, 0f, 1f);
            // Changes to the alpha shader when it can be found, so the fade below can change
            // transparency.
            Shader s = Shader.Find("Uno/CardShader_Alpha");
            if (null != s)
            {
                mat.shader = s;
            }
            mat.SetColor("_Color", new Color(1f, 0f, 0f, 1f));
            // DOTween fades the material's _Color alpha to 0 over the duration.
            mat.DOFade(0f, "_Color", _duration);

            float forceTime = 0.5f;
            // Coroutines cannot start on an inactive GameObject, so the card is hidden only when
            // it is active, 0.5 s after the fade ends.
            if (gameObject.activeSelf)
            {
                StartCoroutine(hideCard(_duration + forceTime));
            }
        }

        /// <summary>
        /// Same fade as FadeAndHideThemeCard, but the card is then recycled. An inactive card is
        /// recycled at once, because it cannot run the delaying coroutine.
        /// </summary>
        public void FadeAndDestroy(float _duration)
        {
            Renderer cardsPicRenderer = transform.GetChild(0).Find("CardMesh").GetComponent<SkinnedMeshRenderer>();
            Material mat = cardsPicRenderer.material;

            mat.color = new Color(1f, 0f, 0f, 1f);
            Shader s = Shader.Find("Uno/CardShader_Alpha");
            if (null != s)
            {
                mat.shader = s;
            }
            mat.SetColor("_Color", new Color(1f, 0f, 0f, 1f));
            mat.DOFade(0f, "_Color", _duration);

            float forceTime = 0.5f;
            if (gameObject.activeSelf)
            {
                StartCoroutine(recycleCard(_duration + forceTime));
            }
            else
            {
                RecycleImpl();
            }
        }

        IEnumerator recycleCard(float delay)
        {
            yield return new WaitForSeconds(delay);
            RecycleImpl();
        }

        IEnumerator hideCard(float delay)
        {
            yield return new WaitForSeconds(delay);
            this.gameObject.SetActive(false);
        }

        private void RecycleImpl()
        {
            Animator animator = gameObject.GetComponent<Animator>();
            // Clears the InPile flag before pooling, so a reused card does not start in the pile
            // state.
            animator.SetBool("InPile", false);

            Destroy();
        }

        public void UpdateCardMaterial(bool _isOutTurn, float _transTime = 1.5f)
        {
            Material _mat = null;
            if (_isOutTurn)
            {
                // The three special teaser GUIDs each have a named teaser material. Any other card
                // uses the theme's common card material, dark when out of turn and normal
                // otherwise.
                if (Def.CardGUID.Equals(CardLogicTeaser.TeaserThemeCard_PepperJuice))
                {
                    _mat = ThemeManager.Instance.GetTeaserCardDarkMaterial("Rabbids");
                }
                else if (Def.CardGUID.Equals(CardLogicTeaser.TeaserThemeCard_GetDown))
                {
                    _mat = ThemeManager.Instance.GetTeaserCardDarkMaterial("JustDance");
                }
                else if (Def.CardGUID.Equals(CardLogicTeaser.TeaserThemeCard_Dragon))
                {
                    _mat = ThemeManager.Instance.GetTeaserCardDarkMaterial("Rayman");
                }
                else
                {
                    _mat = ThemeManager.Instance.GetCardDarkMaterial();
                }
            }
            else
            {
                if (Def.CardGUID.Equals(CardLogicTeaser.TeaserThemeCard_PepperJuice))
                {
                    _mat = ThemeManager.Instance.GetTeaserCardMaterial("Rabbids");
                }
                else if (Def.CardGUID.Equals(CardLogicTeaser.TeaserThemeCard_GetDown))
                {
                    _mat = ThemeManager.Instance.GetTeaserCardMaterial("JustDance");
                }
                else if (Def.CardGUID.Equals(CardLogicTeaser.TeaserThemeCard_Dragon))
                {
                    _mat = ThemeManager.Instance.GetTeaserCardMaterial("Rayman");
                }
                else
                {
                    _mat = ThemeManager.Instance.GetCardMaterial();
                }
            }
            Renderer cardsPicRenderer = transform.GetChild(0).Find("CardMesh").GetComponent<SkinnedMeshRenderer>();
            // The material is replaced only when its shader differs from the target's. If both
            // materials share a shader, the current material stays.
            if (cardsPicRenderer.material.shader != _mat.shader)
            {
                (transform.GetChild(0).Find("CardMesh").GetComponent<SkinnedMeshRenderer>()).material = _mat;

                if (_isOutTurn)
                {
                    // Out of turn, the brightness of the new material is tweened to 0.55 over
                    // _transTime.
                    cardsPicRenderer.material.DOFloat(0.55f, "_BrightnessAmount", _transTime);
                }
            }
        }

        /// <summary>
        /// Partner players' cards are always shown dark and other players' cards always normal,
        /// both without a transition. For any other owner the caller's values are used.
        /// </summary>
        public void UpdateCardMaterialWithPlayer(bool _isOutTurn, float _transTime = 1.5f)
        {
            if (null != OwnPlayer)
            {
                if (OwnPlayer.IsPartnerPlayer)
                {
                    _isOutTurn = true;
                    _transTime = 0;
                }
                else if (OwnPlayer.IsOtherPlayer)
                {
                    _isOutTurn = false;
                    _transTime = 0;
                }
            }
            UpdateCardMaterial(_isOutTurn, _transTime);
        }


        /// <summary>
        /// A coroutine. It shows the gray material for _duration seconds and then sets the normal
        /// card material, whatever material the card had before.
        /// </summary>
        public IEnumerator SwapCardsToGray(Player _player, float _duration)
        {
            Material mat = ThemeManager.Instance.GetCardGrayMaterial();
            this.transform.GetChild(0).Find("CardMesh").GetComponent<SkinnedMeshRenderer>().material = mat;
            yield return new WaitForSeconds(_duration);
            Material matBack = ThemeManager.Instance.GetCardMaterial();
            this.transform.GetChild(0).Find("CardMesh").GetComponent<SkinnedMeshRenderer>().material = matBack;
        }

        private void doShowHighlight()
        {
            // The shadow is hidden whether or not a glow is added. If a glow child already exists,
            // nothing more is done.
            HideOrShowCardShadow(false);
            if (transform.Find("glow") != null)
            {
                return;
            }

            GameObject _glow = ThemeManager.Instance.GetPrefabFromCommon("GFX/Particle_CardGlow");
            // The glow is attached only for the main player. For other players the fetched effect
            // goes straight back to the pool.
            if (_glow != null && this.m_ownPlayer.IsMainPlayer)
            {
                _glow.name = "glow";
                _glow.transform.parent = base.transform;
                Util.SetRenderLayer(_glow, this.m_ownPlayer.PlayerTag);
                _glow.transform.rotation = base.transform.rotation;
                // The glow sits 0.02 along the card's local Z axis and uses the owner's render
                // layer.
                _glow.transform.localPosition = new Vector3(0, 0, 0.02f);
            }
            else if (_glow != null)
            {
                _glow.Recycle();
            }
        }

        private void doRemoveHighlight()
        {
            // Showing the shadow starts its fade-in only if it was hidden, and the glow, if
            // present, goes back to the pool.
            HideOrShowCardShadow(true);
            Transform _light = base.transform.Find("glow");
            if (_light != null)
            {
                _light.gameObject.Recycle();
            }
        }

        public void OnPress(bool _isDown)
        {
            if (null != OwnPlayer)
            {
                // Only the press-down edge is passed on, and the release is ignored.
                if (_isDown)
                    OwnPlayer.OnPress(this);
            }
            else
            {
                Debug.LogError("TouchAction: Why m_ownPlayer is NULL?");
            }
        }

        public void OnClick()
        {
            if (null != OwnPlayer)
            {
                OwnPlayer.OnClick(this);
            }
            else
            {
                Debug.LogError("TouchAction: Why m_ownPlayer is NULL?");
            }
        }

        public void OnDoubleClick()
        {
            if (null != OwnPlayer)
            {
                OwnPlayer.OnDoubleClick(this);
            }
            else
            {
                Debug.LogError("TouchAction: Why m_ownPlayer is NULL?");
            }
        }

        public void OnDragStart()
        {
            if (null != OwnPlayer)
            {
                OwnPlayer.OnDragStart(this);
            }
            else
            {
                Debug.LogError("TouchAction: Why m_ownPlayer is NULL?");
            }
        }

        public void OnDrag(Vector2 _delta)
        {
            if (null != OwnPlayer)
            {
                // The drag delta is not passed on. The Player only receives the card.
                OwnPlayer.OnDrag(this);
            }
            else
            {
                Debug.LogError("TouchAction: Why m_ownPlayer is NULL?");
            }
        }

        public void OnDragEnd()
        {
            if (null != OwnPlayer)
            {
                OwnPlayer.OnDragEnd(this);
            }
            else
            {
                Debug.LogError("TouchAction: Why m_ownPlayer is NULL?");
            }
        }


        /// <summary>
        /// Throws if obj or either Def is null, so cards that have been destroyed must not be
        /// sorted.
        /// </summary>
        public int CompareTo(Card obj)
        {
            return Def.CompareTo(obj.Def);
        }
    }

}

/*
 * Turns broker replies into calls on NorenStore.Notifier, with one callback class per kind of
 * request. Each OnMsgNotify first asks IsEndofResponse(). If that holds, it forwards a null object
 * with the flag true. Otherwise, when IsResponse() holds, it deserializes PayLoad into the proto
 * type its class expects and forwards that object with the flag false. Every forward also passes
 * EchoBack and the raw PayLoad, and every path in every class then calls base.OnMsgNotify(), so
 * OrdBrokerCallback or ReqBrokerCallback run after the notifier has been called.
 */
namespace MilaBex
{
    /// <summary>
    /// Handles order placement replies. Only this class and the two auto square-off classes below
    /// derive from OrdBrokerCallback; every other class in this file derives from
    /// ReqBrokerCallback.
    /// </summary>
    class NorenPlaceOrderRequest : OrdBrokerCallback
    {
        public override void OnMsgNotify()
        {
            // The end test runs before the response test. A message for which both would hold is
            // therefore reported only as the end marker, and its payload is never decoded as an
            // OrderAck.
            if (IsEndofResponse())
            {
                // The end marker is always null with true, and a data reply is always a non-null
                // object with false. The notifier can tell the two apart by either argument.
                NorenStore.Notifier.OnPlaceOrderResponse(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // If deserialization returns null, no OnPlaceOrderResponse call is made for this
                // message. base.OnMsgNotify() still runs.
                OmsProtos.OrderAck ordAck = UFT_Convertor.ProtoDeSerializer<OmsProtos.OrderAck>(PayLoad, true);

                if (ordAck != null)
                    NorenStore.Notifier.OnPlaceOrderResponse(ordAck, false, EchoBack, PayLoad);
            }

            // Runs last on every path. A message that is neither end nor response does nothing
            // else and reaches only this call.
            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Forwards only the end-of-response message. Any other message, including one for which
    /// IsResponse() holds, is never deserialized and goes straight to base.OnMsgNotify().
    /// </summary>
    class NorenAutoSquareOff : OrdBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                // No proto type is decoded here, so the raw PayLoad is the only content of the
                // reply that reaches the notifier.
                NorenStore.Notifier.OnAutoSquareOff(null, true, EchoBack, PayLoad);
            }
            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Same end-only handling as NorenAutoSquareOff, but routed to OnPreAutoSquareOff. The two
    /// differ only in which notifier method fires.
    /// </summary>
    class NorenPreAutoSquareOff : OrdBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnPreAutoSquareOff(null, true, EchoBack, PayLoad);
            }
            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Login replies decode as OmsProtos.LoginResponse. This is the first handler built on
    /// ReqBrokerCallback.
    /// </summary>
    class NorenLoginRequest : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnLoginResponse(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // If a login reply fails to decode, OnLoginResponse is not called for it. For that
                // request the notifier may then see only the null end marker.
                OmsProtos.LoginResponse LogRes = UFT_Convertor.ProtoDeSerializer<OmsProtos.LoginResponse>(PayLoad, true);

                if (LogRes != null)
                    NorenStore.Notifier.OnLoginResponse(LogRes, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Limits-level replies decode as OmsProtos.RedParam and are reported through
    /// OnGetClientsLimitsLvl.
    /// </summary>
    class NorenLimitsLvlInfo : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetClientsLimitsLvl(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // Every response message before the end marker is decoded and forwarded on its
                // own. Three response messages followed by an end message give three calls with
                // false and one with null and true.
                OmsProtos.RedParam OrLmDtails = UFT_Convertor.ProtoDeSerializer<OmsProtos.RedParam>(PayLoad, true);

                if (OrLmDtails != null)
                    NorenStore.Notifier.OnGetClientsLimitsLvl(OrLmDtails, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Profile lists decode as OmsProtos.RedProfileList. The notifier is called once per decoded
    /// message, not once per list.
    /// </summary>
    class NorenRedGetProfiles : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnRedProfilesResponse(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // A null result is dropped silently, with no error passed on. The end marker still
                // arrives through the branch above when its message comes.
                OmsProtos.RedProfileList GtPrList = UFT_Convertor.ProtoDeSerializer<OmsProtos.RedProfileList>(PayLoad, true);

                if (GtPrList != null)
                    NorenStore.Notifier.OnRedProfilesResponse(GtPrList, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }

    //Position Summary-------------------------

    class NorenRqGetPositions : ReqBrokerCallback
    {
        /// <summary>
        /// Decodes OmsProtos.GetPositions. NorenRqGetDSPositions decodes the same type but reports
        /// through OnGetDSPositionResponse, so which method fires depends only on which callback
        /// object received the reply.
        /// </summary>
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetPositionResponse(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // Passes true as the second deserializer argument, like every deserialization in
                // this file.
                OmsProtos.GetPositions position  = UFT_Convertor.ProtoDeSerializer<OmsProtos.GetPositions>(PayLoad, true);

                if (position != null)
                    NorenStore.Notifier.OnGetPositionResponse(position, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }

    //Position based on DS

    class NorenRqGetDSPositions : ReqBrokerCallback
    {
        /// <summary>
        /// Shares its decoded type with NorenRqGetPositions. Changing OmsProtos.GetPositions
        /// affects both handlers.
        /// </summary>
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetDSPositionResponse(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // Success goes to OnGetDSPositionResponse, never to OnGetPositionResponse.
                OmsProtos.GetPositions DSPosition = UFT_Convertor.ProtoDeSerializer<OmsProtos.GetPositions>(PayLoad, true);

                if (DSPosition != null)
                    NorenStore.Notifier.OnGetDSPositionResponse(DSPosition, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Decodes a single OmsProtos.Profile and reports it through OnRedGetProfileInfo rather than
    /// through either position method.
    /// </summary>
    class NorenRqGetPositionsInfo : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnRedGetProfileInfo(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // One Profile is decoded per response message. Several messages before the end
                // marker produce several OnRedGetProfileInfo calls.
                OmsProtos.Profile IdPosInfo = UFT_Convertor.ProtoDeSerializer<OmsProtos.Profile>(PayLoad, true);

                if (IdPosInfo != null)
                    NorenStore.Notifier.OnRedGetProfileInfo(IdPosInfo, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Rule lists decode as OmsProtos.RedRuleList and go to OnRedGetAllRules.
    /// </summary>
    class NorenRqGetAllRules : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnRedGetAllRules(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // As in the other list handlers, the whole decoded list object is handed over.
                // This class does not iterate over it.
                OmsProtos.RedRuleList allRuleinfo = UFT_Convertor.ProtoDeSerializer<OmsProtos.RedRuleList>(PayLoad, true);

                if (allRuleinfo != null)
                    NorenStore.Notifier.OnRedGetAllRules(allRuleinfo, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }
    /// <summary>
    /// Order history and the three recovery handlers below all decode OmsProtos.SafBroadcastParams.
    /// Only the class, and so the notifier method, tells their replies apart.
    /// </summary>
    class NorenRqGetOrdHistory : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetOrderHistory(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // The decoded object goes to OnGetOrderHistory with false. Its end marker goes to
                // the same method with null and true.
                OmsProtos.SafBroadcastParams ordInfo = UFT_Convertor.ProtoDeSerializer<OmsProtos.SafBroadcastParams>(PayLoad, true);

                if (ordInfo != null)
                    NorenStore.Notifier.OnGetOrderHistory(ordInfo, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }
    /// <summary>
    /// Decodes the same SafBroadcastParams type as order history but reports through
    /// OnOrderRecovery.
    /// </summary>
    class NorenOrderRecoveryRequest : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnOrderRecovery(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // A null decode is skipped without a call. The end marker reaches OnOrderRecovery
                // only through the branch above.
                OmsProtos.SafBroadcastParams ordInfo = UFT_Convertor.ProtoDeSerializer<OmsProtos.SafBroadcastParams>(PayLoad, true);

                if (ordInfo != null)
                    NorenStore.Notifier.OnOrderRecovery(ordInfo, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }
    /// <summary>
    /// Trade recovery replies also decode as SafBroadcastParams and go to OnTradeRecovery.
    /// </summary>
    class NorenTradeRecoveryRequest : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnTradeRecovery(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // The notifier, not this class, must read the fields that mark a
                // SafBroadcastParams as trade data, since the type is shared with the order
                // handlers.
                OmsProtos.SafBroadcastParams tradeInfo = UFT_Convertor.ProtoDeSerializer<OmsProtos.SafBroadcastParams>(PayLoad, true);

                if (tradeInfo != null)
                    NorenStore.Notifier.OnTradeRecovery(tradeInfo, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }
    /// <summary>
    /// OFS order recovery uses the same SafBroadcastParams decode and reports through
    /// OnOFSOrderRecovery.
    /// </summary>
    class NorenOFSOrdRecoveryRequest : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnOFSOrderRecovery(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.SafBroadcastParams OFSordInfo = UFT_Convertor.ProtoDeSerializer<OmsProtos.SafBroadcastParams>(PayLoad, true);

                if (OFSordInfo != null)
                    NorenStore.Notifier.OnOFSOrderRecovery(OFSordInfo, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Holdings replies decode as OmsProtos.HoldingInfoParam and go to OnGetHoldingsResponse.
    /// </summary>
    class NorenGetHoldingsRequest : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetHoldingsResponse(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // Each decoded holdings message is forwarded as it arrives. This class does not
                // merge messages.
                OmsProtos.HoldingInfoParam holdinginfo = UFT_Convertor.ProtoDeSerializer<OmsProtos.HoldingInfoParam>(PayLoad, true);

                if (holdinginfo != null)
                    NorenStore.Notifier.OnGetHoldingsResponse(holdinginfo, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Client lists decode as OmsProtos.EntityList, the same type used by NorenGetAssignedUser and
    /// NorenGetDealers.
    /// </summary>
    class NorenGetClientsRequest : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetClientsResponse(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.EntityList Results = UFT_Convertor.ProtoDeSerializer<OmsProtos.EntityList>(PayLoad, true);
                // A decode that returns null produces no OnGetClientsResponse call for this
                // message.
                if (Results != null)
                    NorenStore.Notifier.OnGetClientsResponse(Results, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }
    /// <summary>
    /// Product replies decode as OmsProtos.ProductInfo and are reported through OnGetAllProducts.
    /// </summary>
    class NorenGetProductsRequest : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetAllProducts(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.ProductInfo Results = UFT_Convertor.ProtoDeSerializer<OmsProtos.ProductInfo>(PayLoad, true);
                // Each response message carries one ProductInfo. The notifier receives one call
                // per decoded message until the end marker.
                if (Results != null)
                    NorenStore.Notifier.OnGetAllProducts(Results, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }
    /// <summary>
    /// Scrip replies decode as OmsProtos.Scripdetails. NorenGetAuScripsInfoRequest decodes the same
    /// type but reports through OnGetAuScripsInfo.
    /// </summary>
    class NorenGetScripsRequest : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetScripsResponse(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // If decoding fails, no OnGetScripsResponse call is made. base.OnMsgNotify() still
                // runs.
                OmsProtos.Scripdetails Results = UFT_Convertor.ProtoDeSerializer<OmsProtos.Scripdetails>(PayLoad, true);
                if (Results != null)
                    NorenStore.Notifier.OnGetScripsResponse(Results, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }
    /// <summary>
    /// Same decode as NorenGetScripsRequest, but routed to OnGetAuScripsInfo. Unlike the other
    /// handlers, it clears its local after forwarding.
    /// </summary>
    class NorenGetAuScripsInfoRequest : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetAuScripsInfo(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.Scripdetails Results = UFT_Convertor.ProtoDeSerializer<OmsProtos.Scripdetails>(PayLoad, true);
                if (Results != null)
                {
                    NorenStore.Notifier.OnGetAuScripsInfo(Results, false, EchoBack, PayLoad);
                    // Clears only this method's local reference. The notifier already holds the
                    // object, so anything it kept of it is unaffected.
                    Results = null;
                }
            }

            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Change, validate and reset password replies all decode as OmsProtos.UserAuthKeyResponse and
    /// differ only in the notifier method called.
    /// </summary>
    class NorenChangePassword : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnChangePassword(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // The decoded response goes to OnChangePassword with false. A failed decode leaves
                // the notifier with at most the end marker for this EchoBack.
                OmsProtos.UserAuthKeyResponse changePass = UFT_Convertor.ProtoDeSerializer<OmsProtos.UserAuthKeyResponse>(PayLoad, true);

                if (changePass != null)
                    NorenStore.Notifier.OnChangePassword(changePass, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Password validation replies use the same UserAuthKeyResponse decode and report through
    /// OnPasswordValidate.
    /// </summary>
    class NorenPasswordValidate : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnPasswordValidate(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.UserAuthKeyResponse passValitadate = UFT_Convertor.ProtoDeSerializer<OmsProtos.UserAuthKeyResponse>(PayLoad, true);

                if (passValitadate != null)
                    NorenStore.Notifier.OnPasswordValidate(passValitadate, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Reset password replies use the same UserAuthKeyResponse decode and report through
    /// OnResetPassword.
    /// </summary>
    class NorenResetPassword : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnResetPassword(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.UserAuthKeyResponse resetPass = UFT_Convertor.ProtoDeSerializer<OmsProtos.UserAuthKeyResponse>(PayLoad, true);

                if (resetPass != null)
                    NorenStore.Notifier.OnResetPassword(resetPass, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Exclusion lists decode as OmsProtos.RedExclutionList and go to OnGetExclusionList.
    /// </summary>
    class NorenGetExclusionList : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetExclusionList(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.RedExclutionList exlist = UFT_Convertor.ProtoDeSerializer<OmsProtos.RedExclutionList>(PayLoad, true);

                if (exlist != null)
                    NorenStore.Notifier.OnGetExclusionList(exlist, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }
    /// <summary>
    /// Unlike NorenGetExclusionList, this class forwards only the end-of-response message. Response
    /// messages are not decoded and reach only base.OnMsgNotify().
    /// </summary>
    class NorenUpdateExclusionList : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnUpdateExclusionList(null, true, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }
    /// <summary>
    /// End-only handler. Only the terminal message reaches OnUnblockAutoSquareOff, carrying null,
    /// true, EchoBack and the raw PayLoad.
    /// </summary>
    class NorenUnblockAutoSquareOff : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnUnblockAutoSquareOff(null, true, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }
    /// <summary>
    /// Decodes OmsProtos.KeyFields. The basket lists, basket assignments, profile lists, roles and
    /// brokers in this file all use that type, so the class alone selects the notifier method.
    /// </summary>
    class NorenGetMarginBasketList : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetMarginBasketList(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // A null KeyFields is dropped without a notifier call for this message.
                OmsProtos.KeyFields Margin_BasketList = UFT_Convertor.ProtoDeSerializer<OmsProtos.KeyFields>(PayLoad, true);

                if (Margin_BasketList != null)
                    NorenStore.Notifier.OnGetMarginBasketList(Margin_BasketList, false, EchoBack, PayLoad);
            }
            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Allowed basket lists decode as KeyFields and go to OnGetAllowedBasketList.
    /// </summary>
    class NorenGetAllowedBasketList : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetAllowedBasketList(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.KeyFields allowed_itemslist = UFT_Convertor.ProtoDeSerializer<OmsProtos.KeyFields>(PayLoad, true);

                if (allowed_itemslist != null)
                    NorenStore.Notifier.OnGetAllowedBasketList(allowed_itemslist, false, EchoBack, PayLoad);
            }
            base.OnMsgNotify();
        }
    }
    /// <summary>
    /// Restricted basket lists decode as KeyFields and go to OnGetRestrictedBasketList.
    /// </summary>
    class NorenGetRestrictedBasketList : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetRestrictedBasketList(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.KeyFields resricted_itemslist = UFT_Convertor.ProtoDeSerializer<OmsProtos.KeyFields>(PayLoad, true);

                if (resricted_itemslist != null)
                    NorenStore.Notifier.OnGetRestrictedBasketList(resricted_itemslist, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }
    /// <summary>
    /// Reports the margin basket assigned to a profile as KeyFields through
    /// OnGetAssignedMarginBasketForProfile.
    /// </summary>
    class NorenGetAssignedMarginBasketForProfile : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetAssignedMarginBasketForProfile(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.KeyFields margin_projBasket = UFT_Convertor.ProtoDeSerializer<OmsProtos.KeyFields>(PayLoad, true);

                if (margin_projBasket != null)
                    NorenStore.Notifier.OnGetAssignedMarginBasketForProfile(margin_projBasket, false, EchoBack, PayLoad);
            }
            base.OnMsgNotify();
        }
    }
    /// <summary>
    /// Reports the allowed basket assigned to a profile as KeyFields through
    /// OnGetAssignedAllowedBasketForProfile.
    /// </summary>
    class NorenGetAssignedAllowedBasketForProfile : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetAssignedAllowedBasketForProfile(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.KeyFields alloweditemsbasket = UFT_Convertor.ProtoDeSerializer<OmsProtos.KeyFields>(PayLoad, true);

                if (alloweditemsbasket != null)
                    NorenStore.Notifier.OnGetAssignedAllowedBasketForProfile(alloweditemsbasket, false, EchoBack, PayLoad);
            }
            base.OnMsgNotify();
        }
    }
    /// <summary>
    /// Reports the restricted basket assigned to a profile as KeyFields through
    /// OnGetAssignedRestrictedBasketForProfile.
    /// </summary>
    class NorenGetAssignedRestrictedBasketForProfile : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetAssignedRestrictedBasketForProfile(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.KeyFields restrct_itemsbasket = UFT_Convertor.ProtoDeSerializer<OmsProtos.KeyFields>(PayLoad, true);

                if (restrct_itemsbasket != null)
                    NorenStore.Notifier.OnGetAssignedRestrictedBasketForProfile(restrct_itemsbasket, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }
    /// <summary>
    /// Replies to a margin basket assignment decode as KeyFields and go to OnAssignMarginBasket.
    /// Unlike the end-only handlers, the response body is decoded here.
    /// </summary>
    class NorenAssignMarginBasket : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnAssignMarginBasket(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.KeyFields margin_elementlist = UFT_Convertor.ProtoDeSerializer<OmsProtos.KeyFields>(PayLoad, true);

                if (margin_elementlist != null)
                    NorenStore.Notifier.OnAssignMarginBasket(margin_elementlist, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Allowed basket assignment replies decode as KeyFields and go to OnAssignAllowedBasket.
    /// </summary>
    class NorenAssignAllowedBasket : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnAssignAllowedBasket(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.KeyFields allowed_elemlist = UFT_Convertor.ProtoDeSerializer<OmsProtos.KeyFields>(PayLoad, true);

                if (allowed_elemlist != null)
                    NorenStore.Notifier.OnAssignAllowedBasket(allowed_elemlist, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Restricted basket assignment replies decode as KeyFields and go to OnAssignRestrictedBasket.
    /// </summary>
    class NorenAssignRestrictedBasket : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnAssignRestrictedBasket(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.KeyFields list_elements = UFT_Convertor.ProtoDeSerializer<OmsProtos.KeyFields>(PayLoad, true);

                if (list_elements != null)
                    NorenStore.Notifier.OnAssignRestrictedBasket(list_elements, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Basket details decode as OmsProtos.ScripBasket. The restricted and allowed detail handlers
    /// below decode the same type and differ only in the notifier method.
    /// </summary>
    class NorenMarginBasketDetails : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetMarginBasketInfo(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // A null ScripBasket produces no OnGetMarginBasketInfo call for this message.
                OmsProtos.ScripBasket product = UFT_Convertor.ProtoDeSerializer<OmsProtos.ScripBasket>(PayLoad, true);

                if (product != null)
                    NorenStore.Notifier.OnGetMarginBasketInfo(product, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Restricted basket details go to OnGetRestrictedBasketInfo.
    /// </summary>
    class NorenRestrictedBasketDetails : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetRestrictedBasketInfo(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.ScripBasket resbaskarray = UFT_Convertor.ProtoDeSerializer<OmsProtos.ScripBasket>(PayLoad, true);

                if (resbaskarray != null)
                    NorenStore.Notifier.OnGetRestrictedBasketInfo(resbaskarray, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Allowed basket details go to OnGetAllowedBasketInfo.
    /// </summary>
    class NorenAllowedBasketDetails : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetAllowedBasketInfo(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.ScripBasket alwdbasketarray = UFT_Convertor.ProtoDeSerializer<OmsProtos.ScripBasket>(PayLoad, true);

                if (alwdbasketarray != null)
                    NorenStore.Notifier.OnGetAllowedBasketInfo(alwdbasketarray, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }
    /// <summary>
    /// Profile lists for margin baskets decode as KeyFields and go to OnGetMarginBasketProfileList.
    /// </summary>
    class NorenMarginBasketProfileList : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetMarginBasketProfileList(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.KeyFields profile = UFT_Convertor.ProtoDeSerializer<OmsProtos.KeyFields>(PayLoad, true);

                if (profile != null)
                    NorenStore.Notifier.OnGetMarginBasketProfileList(profile, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }
    /// <summary>
    /// Profile lists for restricted baskets go to OnGetRestrictedBasketProfileList.
    /// </summary>
    class NorenRestrictedBasketProfileList : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetRestrictedBasketProfileList(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.KeyFields restricted_bskt_list = UFT_Convertor.ProtoDeSerializer<OmsProtos.KeyFields>(PayLoad, true);

                if (restricted_bskt_list != null)
                    NorenStore.Notifier.OnGetRestrictedBasketProfileList(restricted_bskt_list, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }
    /// <summary>
    /// Profile lists for allowed baskets go to OnGetAllowedBasketProfileList.
    /// </summary>
    class NorenAllowedBasketProfileList : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetAllowedBasketProfileList(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.KeyFields alwd_bskt_list = UFT_Convertor.ProtoDeSerializer<OmsProtos.KeyFields>(PayLoad, true);

                if (alwd_bskt_list != null)
                    NorenStore.Notifier.OnGetAllowedBasketProfileList(alwd_bskt_list, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }
    /// <summary>
    /// Block lists decode as OmsProtos.BlockCriteria, the same type NorenViewRiskBlock uses, and go
    /// to OnGetRiskBlockList.
    /// </summary>
    class NorenRiskViewBlockList : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetRiskBlockList(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.BlockCriteria blockCriteria = UFT_Convertor.ProtoDeSerializer<OmsProtos.BlockCriteria>(PayLoad, true);

                if (blockCriteria != null)
                    NorenStore.Notifier.OnGetRiskBlockList(blockCriteria, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Decodes BlockCriteria like NorenRiskViewBlockList but reports through OnViewRiskBlock.
    /// </summary>
    class NorenViewRiskBlock : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnViewRiskBlock(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // Each decoded BlockCriteria is forwarded as it arrives. A null decode gives no
                // call.
                OmsProtos.BlockCriteria empty_bskt = UFT_Convertor.ProtoDeSerializer<OmsProtos.BlockCriteria>(PayLoad, true);

                if (empty_bskt != null)
                    NorenStore.Notifier.OnViewRiskBlock(empty_bskt, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }
    /// <summary>
    /// Assigned users decode as OmsProtos.EntityList and go to OnGetAssignedUserResponse.
    /// </summary>
    class NorenGetAssignedUser : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetAssignedUserResponse(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.EntityList assignedUsers = UFT_Convertor.ProtoDeSerializer<OmsProtos.EntityList>(PayLoad, true);


                if (assignedUsers != null)
                    NorenStore.Notifier.OnGetAssignedUserResponse(assignedUsers, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Role lists decode as KeyFields and go to OnGetAllRoles.
    /// </summary>
    class NorenGetAllRoles : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetAllRoles(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.KeyFields roles = UFT_Convertor.ProtoDeSerializer<OmsProtos.KeyFields>(PayLoad, true);


                if (roles != null)
                    NorenStore.Notifier.OnGetAllRoles(roles, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Role details decode as OmsProtos.RoleData. This is the only handler here that filters a
    /// successful decode before forwarding it.
    /// </summary>
    class NorenGetRoleInfo : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetRoleInfo(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.RoleData roleInfo = UFT_Convertor.ProtoDeSerializer<OmsProtos.RoleData>(PayLoad, true);


                if (roleInfo != null)
                {
                    // A RoleData whose RoleName is null or empty is dropped just like a failed
                    // decode. A reply decoding to RoleData with RoleName "" therefore produces no
                    // OnGetRoleInfo call.
                    if (!string.IsNullOrEmpty(roleInfo?.RoleName))
                        NorenStore.Notifier.OnGetRoleInfo(roleInfo, false, EchoBack, PayLoad);
                }
            }

            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Broker lists decode as KeyFields and go to OnGetBrokers.
    /// </summary>
    class NorenGetBrokers : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetBrokers(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                OmsProtos.KeyFields brokers = UFT_Convertor.ProtoDeSerializer<OmsProtos.KeyFields>(PayLoad, true);


                if (brokers != null)
                    NorenStore.Notifier.OnGetBrokers(brokers, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }

    /// <summary>
    /// Dealer lists decode as EntityList, the same type as clients and assigned users, and go to
    /// OnGetDealers.
    /// </summary>
    class NorenGetDealers : ReqBrokerCallback
    {
        public override void OnMsgNotify()
        {
            if (IsEndofResponse())
            {
                NorenStore.Notifier.OnGetDealers(null, true, EchoBack, PayLoad);
            }
            else if (IsResponse())
            {
                // A null EntityList produces no OnGetDealers call. The end marker is still
                // forwarded when its message arrives.
                OmsProtos.EntityList deal = UFT_Convertor.ProtoDeSerializer<OmsProtos.EntityList>(PayLoad, true);

                if (deal != null)
                    NorenStore.Notifier.OnGetDealers(deal, false, EchoBack, PayLoad);
            }

            base.OnMsgNotify();
        }
    }
}

/*
 * Backs the exchange messages window: the user picks one of the user's exchange segments, and the
 * command clears the exchange message column in the log, requests historical messages for that
 * exchange and closes the window at once. Replies arrive later in OnHistoricalExchMessages, which
 * passes each broadcast message to the live message handler and, on the final reply, checks the
 * payload for an error code.
 */
using DevExpress.Xpf.Bars;
using MilaBex;
using SyreVex;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Windows;
using SyvaDex;

namespace SyvaDex;

public sealed class ExchMsgViewModel : BaseWinViewModel
{
    private ExchMessageWin _exchWin;

    private string _exchange;

    private RelayCommand _cmdGetExchMessages;

    public List<string> EnabledExch => NorenStores.userData.UserExchSegs;

    public string Exchange
    {
        get
        {
            return _exchange;
        }
        set
        {
            if (_exchange != value)
            {
                _exchange = value;
                // The property name passed here must match Exchange for bindings to refresh.
                RaisePropertyChanged(n.cor(-184339574));
            }
        }
    }

    public RelayCommand cmdGetExchMessages
    {
        get
        {
            return _cmdGetExchMessages;
        }
        set
        {
            if (!object.Equals(_cmdGetExchMessages, value))
            {
                _cmdGetExchMessages = value;
                RaisePropertyChanged(n.cor(-184478581));
            }
        }
    }

    /// <summary>
    /// Reply of the historical exchange messages request: each message goes to the log the way a
    /// live exchange message does (NorenUFTHandler.OnExchMsgReceived).
    /// </summary>
    public void OnHistoricalExchMessages(ProtoBuf.IExtensible response, bool isEndOfResp, byte[] echoBack, byte[] payload)
    {
        // The final reply carries no message; only its payload is checked for an error.
        if (isEndOfResp)
        {
            NorenUtils.CheckForErrCode(payload, string.Empty);
            return;
        }
        if (response is ExchangeBcstMsg message)
        {
            NorenStores.NorenUFT_Handler.OnExchMsgReceived(message, null, default);
        }
    }

    /// <summary>
    /// Clears the exchange messages already in the log, before the historical ones are asked for.
    /// </summary>
    public void ClearExchMessages()
    {
        NorenWindowObjects.logger?.ClearLogs(ResourceConstants.ExchangeMessageColumn);
    }

    public ExchMsgViewModel()
    {
        cmdGetExchMessages = new RelayCommand(cmdGetExchMessages_Executed);
    }

    public void SetWindow(ExchMessageWin exchwin)
    {
        _exchWin = exchwin;
    }

    public void GetExchMessages()
    {
        // Goes through NorenStores.exchMsgViewModel, which ExchMessageWin sets to this instance,
        // so the window must be constructed before the command runs.
        NorenStores.exchMsgViewModel.ClearExchMessages();
        ReqBroker.GetHistoricalExchMessages(NorenStores.exchMsgViewModel.OnHistoricalExchMessages, Exchange);
        // The window closes right after sending; replies go to the view model's handler, which
        // does not use the window.
        _exchWin.Close();
    }

    private void cmdGetExchMessages_Executed()
    {
        GetExchMessages();
    }
}

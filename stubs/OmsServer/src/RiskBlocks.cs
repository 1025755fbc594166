// Stand-in for the trading servers (stubs/OmsServer): risk blocks of the risk block window. A block
// is a BlockCriteria as sent (its type, the entity or profile it binds, the scrip fields and order
// filters it names), kept for this run under the adding user's broker; a block is told apart by all
// its fields. Add and delete end with the status trailer; the list and view answer the blocks as
// BlockCriteria. Own code.
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyAddRiskBlock = "crAdBlk";
        public const string KeyDeleteRiskBlock = "crDlBlk";
        public const string KeyRiskBlockList = "crGtBlkLst";
        public const string KeyRiskBlockInfo = "crGtBlkInf";

        // Broker and the block's bytes -> the block.
        readonly Dictionary<string, (string Broker, BlockCriteria Block)> _riskBlocks = new Dictionary<string, (string, BlockCriteria)>();

        void AddRiskBlockHandlers()
        {
            _handlers[KeyAddRiskBlock] = req => WithUser(req, user =>
            {
                var block = Read<BlockCriteria>(req);
                if (string.IsNullOrEmpty(block.BlockType))
                {
                    Refuse(req, "a risk block needs its block type");
                    return;
                }
                lock (_riskBlocks)
                    _riskBlocks[BlockKey(user, block)] = (user.BrokerId, block);
                Write("risk block " + block.BlockType + " added by " + user.UserId);
                Answer(req, Array.Empty<BlockCriteria>());
            });
            _handlers[KeyDeleteRiskBlock] = req => WithUser(req, user =>
            {
                bool removed;
                lock (_riskBlocks)
                    removed = _riskBlocks.Remove(BlockKey(user, Read<BlockCriteria>(req)));
                if (!removed)
                {
                    Refuse(req, "no such risk block");
                    return;
                }
                Write("risk block deleted by " + user.UserId);
                Answer(req, Array.Empty<BlockCriteria>());
            });
            // KeyFields: the block type (ALL, SQROFF, NSQROFF, INTRSQR): the broker's blocks of that type.
            _handlers[KeyRiskBlockList] = req => WithUser(req, user =>
            {
                string type = Read<KeyFields>(req).Keys.FirstOrDefault();
                Answer(req, RiskBlocks(user, b => b.BlockType == type));
            });
            // BlockCriteria: the broker's blocks that have each field it sets (but its remarks) alike.
            _handlers[KeyRiskBlockInfo] = req => WithUser(req, user =>
            {
                var asked = Read<BlockCriteria>(req);
                var fields = typeof(BlockCriteria).GetProperties().Where(p => p.Name != nameof(BlockCriteria.OrdRemarks)
                    && (bool?)typeof(BlockCriteria).GetMethod("ShouldSerialize" + p.Name)?.Invoke(asked, null) == true).ToList();
                Answer(req, RiskBlocks(user, b => fields.All(p => Equals(p.GetValue(b), p.GetValue(asked)))));
            });
        }

        string BlockKey(UserEntry user, BlockCriteria block)
        {
            return user.BrokerId + "|" + Convert.ToBase64String(Bytes(block));
        }

        List<BlockCriteria> RiskBlocks(UserEntry user, Func<BlockCriteria, bool> which)
        {
            lock (_riskBlocks)
                return _riskBlocks.Values.Where(b => b.Broker == user.BrokerId && which(b.Block)).Select(b => b.Block).ToList();
        }
    }
}

// Stand-in for a MongoDB server (none is served here): answers the wire protocol (OP_MSG, and OP_QUERY for the handshake) for the commands GridFS sends, keeping the data in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;

namespace MongoServer
{
    public class Server
    {
        private const int OpReply = 1, OpQuery = 2004, OpMsg = 2013;
        private const int MaxBatchBytes = 16 * 1024 * 1024;

        private readonly TcpListener _listener;
        private readonly object _gate = new object();
        private readonly Dictionary<string, List<BsonDocument>> _collections = new Dictionary<string, List<BsonDocument>>();
        private readonly Dictionary<string, List<BsonDocument>> _indexes = new Dictionary<string, List<BsonDocument>>();
        private readonly Dictionary<long, Queue<BsonDocument>> _cursors = new Dictionary<long, Queue<BsonDocument>>();
        private long _nextCursorId;
        private int _nextRequestId;
        private int _nextConnectionId;

        public Server(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public void Start()
        {
            _listener.Start();
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = _listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                var connectionId = Interlocked.Increment(ref _nextConnectionId);
                new Thread(() => Serve(client, connectionId)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client, int connectionId)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    while (true)
                    {
                        var header = ReadExactly(stream, 16);
                        if (header == null) return;
                        var length = BitConverter.ToInt32(header, 0);
                        var requestId = BitConverter.ToInt32(header, 4);
                        var opCode = BitConverter.ToInt32(header, 12);
                        var body = ReadExactly(stream, length - 16);
                        if (body == null) return;
                        var reader = new BinaryReader(new MemoryStream(body));
                        if (opCode == OpMsg)
                        {
                            var flags = reader.ReadInt32();
                            var command = ReadMsgSections(reader, body.Length - ((flags & 1) != 0 ? 4 : 0));
                            var reply = Execute(command, connectionId);
                            if ((flags & 2) == 0)
                                Write(stream, requestId, OpMsg, w => { w.Write(0); w.Write((byte)0); w.Write(reply.ToBson()); });
                        }
                        else if (opCode == OpQuery)
                        {
                            reader.ReadInt32();
                            var collection = ReadCString(reader);
                            reader.ReadInt32();
                            reader.ReadInt32();
                            var query = ReadDocument(reader);
                            if (query.Contains("$query")) query = query["$query"].AsBsonDocument;
                            query["$db"] = collection.Substring(0, collection.IndexOf('.'));
                            var reply = Execute(query, connectionId);
                            Write(stream, requestId, OpReply, w => { w.Write(0); w.Write(0L); w.Write(0); w.Write(1); w.Write(reply.ToBson()); });
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private static BsonDocument ReadMsgSections(BinaryReader reader, int end)
        {
            BsonDocument command = null;
            var sequences = new List<KeyValuePair<string, BsonArray>>();
            while (reader.BaseStream.Position < end)
            {
                var kind = reader.ReadByte();
                if (kind == 0)
                {
                    command = ReadDocument(reader);
                    continue;
                }
                var sectionEnd = reader.BaseStream.Position + reader.ReadInt32();
                var identifier = ReadCString(reader);
                var documents = new BsonArray();
                while (reader.BaseStream.Position < sectionEnd)
                    documents.Add(ReadDocument(reader));
                sequences.Add(new KeyValuePair<string, BsonArray>(identifier, documents));
            }
            foreach (var sequence in sequences)
                command[sequence.Key] = sequence.Value;
            return command;
        }

        private BsonDocument Execute(BsonDocument command, int connectionId)
        {
            var name = command.GetElement(0).Name;
            var ns = command.GetValue("$db", "admin").AsString + "." + command[0];
            try
            {
                lock (_gate)
                {
                    switch (name)
                    {
                        case "hello":
                        case "isMaster":
                        case "ismaster":
                            // The handshake answer is fixed in this stub (limits, wire versions,
                            // always a writable primary), unlike a real server, which reports its
                            // own build and replica-set state.
                            return new BsonDocument
                            {
                                { "helloOk", true }, { "ismaster", true }, { "isWritablePrimary", true },
                                { "maxBsonObjectSize", 16 * 1024 * 1024 }, { "maxMessageSizeBytes", 48000000 },
                                { "maxWriteBatchSize", 100000 }, { "localTime", DateTime.UtcNow },
                                { "logicalSessionTimeoutMinutes", 30 }, { "connectionId", connectionId },
                                { "minWireVersion", 0 }, { "maxWireVersion", 17 }, { "readOnly", false }, { "ok", 1.0 }
                            };
                        case "buildInfo":
                        case "buildinfo":
                            return new BsonDocument { { "version", "6.0.0" }, { "versionArray", new BsonArray { 6, 0, 0, 0 } }, { "maxBsonObjectSize", 16 * 1024 * 1024 }, { "ok", 1.0 } };
                        case "ping":
                        case "endSessions":
                            return Ok();
                        case "insert":
                            return Insert(ns, command["documents"].AsBsonArray);
                        case "find":
                            return Find(ns, command);
                        case "getMore":
                            return NextBatch(command.GetValue("$db").AsString + "." + command["collection"].AsString, command["getMore"].ToInt64(), command.GetValue("batchSize", 0).ToInt32(), "nextBatch");
                        case "killCursors":
                            // The killCursors reply carries only cursorsKilled, whereas a real
                            // server also lists cursorsNotFound, cursorsAlive and cursorsUnknown.
                            var killed = new BsonArray(command["cursors"].AsBsonArray.Where(id => _cursors.Remove(id.ToInt64())));
                            return Ok().Add("cursorsKilled", killed);
                        case "delete":
                            return Delete(ns, command["deletes"].AsBsonArray);
                        case "createIndexes":
                            return CreateIndexes(ns, command["indexes"].AsBsonArray);
                        case "listIndexes":
                            if (!_collections.ContainsKey(ns))
                                return Error(26, "NamespaceNotFound", "ns does not exist: " + ns);
                            return NewCursor(ns, new BsonDocument("name", "_id_").Add("key", new BsonDocument("_id", 1)).Add("v", 2), _indexes[ns], 0);
                        default:
                            return Error(59, "CommandNotFound", "no such command: '" + name + "'");
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure inside a command becomes code 2 BadValue here, whereas a real server
                // answers each kind of failure with its own code.
                return Error(2, "BadValue", e.Message);
            }
        }

        private BsonDocument Insert(string ns, BsonArray documents)
        {
            var collection = GetCollection(ns);
            foreach (BsonDocument document in documents)
            {
                // A document whose _id is already stored is added again in this stub, whereas a
                // real server rejects it with a duplicate key error.
                if (!document.Contains("_id")) document.InsertAt(0, new BsonElement("_id", ObjectId.GenerateNewId()));
                collection.Add(document);
            }
            return Ok().Add("n", documents.Count);
        }

        private BsonDocument Find(string ns, BsonDocument command)
        {
            List<BsonDocument> collection;
            IEnumerable<BsonDocument> found = _collections.TryGetValue(ns, out collection) ? collection.ToList() : new List<BsonDocument>();
            var filter = command.GetValue("filter", new BsonDocument()).AsBsonDocument;
            found = found.Where(x => Matches(x, filter));
            if (command.Contains("sort"))
            {
                var sort = command["sort"].AsBsonDocument;
                found = found.OrderBy(x => x, Comparer<BsonDocument>.Create((a, b) =>
                    sort.Select(s => Lookup(a, s.Name).CompareTo(Lookup(b, s.Name)) * (s.Value.ToInt32() < 0 ? -1 : 1)).FirstOrDefault(c => c != 0)));
            }
            found = found.Skip(command.GetValue("skip", 0).ToInt32());
            var limit = Math.Abs(command.GetValue("limit", 0).ToInt32());
            if (limit > 0) found = found.Take(limit);
            var batchSize = command.GetValue("batchSize", 101).ToInt32();
            if (command.GetValue("singleBatch", false).ToBoolean()) batchSize = int.MaxValue;
            return NewCursor(ns, null, found, batchSize);
        }

        private BsonDocument NewCursor(string ns, BsonDocument first, IEnumerable<BsonDocument> documents, int batchSize)
        {
            var queue = new Queue<BsonDocument>();
            if (first != null) queue.Enqueue(first);
            foreach (var document in documents) queue.Enqueue(document);
            var id = ++_nextCursorId;
            // Cursors here stay until drained or killed, whereas a real server closes cursors left
            // idle past its timeout.
            _cursors[id] = queue;
            return NextBatch(ns, id, batchSize, "firstBatch");
        }

        private BsonDocument NextBatch(string ns, long cursorId, int batchSize, string batchName)
        {
            Queue<BsonDocument> queue;
            if (!_cursors.TryGetValue(cursorId, out queue))
                return Error(43, "CursorNotFound", "cursor id " + cursorId + " not found");
            var batch = new BsonArray();
            var bytes = 0;
            while (queue.Count > 0 && (batchSize <= 0 || batch.Count < batchSize))
            {
                var size = queue.Peek().ToBson().Length;
                if (batch.Count > 0 && bytes + size > MaxBatchBytes) break;
                bytes += size;
                batch.Add(queue.Dequeue());
            }
            if (queue.Count == 0)
            {
                _cursors.Remove(cursorId);
                cursorId = 0;
            }
            return Ok().Add("cursor", new BsonDocument { { batchName, batch }, { "id", cursorId }, { "ns", ns } });
        }

        private BsonDocument Delete(string ns, BsonArray deletes)
        {
            List<BsonDocument> collection;
            var removed = 0;
            if (_collections.TryGetValue(ns, out collection))
            {
                foreach (BsonDocument delete in deletes)
                {
                    var matching = collection.Where(x => Matches(x, delete["q"].AsBsonDocument)).ToList();
                    if (delete.GetValue("limit", 0).ToInt32() == 1) matching = matching.Take(1).ToList();
                    foreach (var document in matching) collection.Remove(document);
                    removed += matching.Count;
                }
            }
            return Ok().Add("n", removed);
        }

        private BsonDocument CreateIndexes(string ns, BsonArray indexes)
        {
            var created = !_collections.ContainsKey(ns);
            GetCollection(ns);
            var existing = _indexes[ns];
            var before = existing.Count + 1;
            foreach (BsonDocument index in indexes)
            {
                // Index specs are only recorded and never built or enforced, so a unique index
                // does not stop duplicate values as it would on a real server.
                if (existing.All(x => x["name"] != index["name"])) existing.Add(index.Contains("v") ? index : index.Add("v", 2));
            }
            return Ok().Add("createdCollectionAutomatically", created).Add("numIndexesBefore", before).Add("numIndexesAfter", existing.Count + 1);
        }

        private List<BsonDocument> GetCollection(string ns)
        {
            List<BsonDocument> collection;
            if (!_collections.TryGetValue(ns, out collection))
            {
                _collections[ns] = collection = new List<BsonDocument>();
                _indexes[ns] = new List<BsonDocument>();
            }
            return collection;
        }

        private static bool Matches(BsonDocument document, BsonDocument filter)
        {
            foreach (var element in filter)
            {
                if (element.Name == "$and" && !element.Value.AsBsonArray.All(x => Matches(document, x.AsBsonDocument))) return false;
                if (element.Name == "$or" && !element.Value.AsBsonArray.Any(x => Matches(document, x.AsBsonDocument))) return false;
                if (element.Name.StartsWith("$")) continue;
                var value = Lookup(document, element.Name);
                var condition = element.Value;
                if (condition is BsonDocument operators && operators.ElementCount > 0 && operators.GetElement(0).Name.StartsWith("$"))
                {
                    if (!operators.All(op => Test(value, op.Name, op.Value, operators))) return false;
                }
                else if (!Test(value, condition is BsonRegularExpression ? "$regex" : "$eq", condition, null))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool Test(BsonValue value, string op, BsonValue operand, BsonDocument operators)
        {
            switch (op)
            {
                case "$eq": return value == operand || (value.IsBsonArray && value.AsBsonArray.Contains(operand)) || (operand.IsBsonNull && value.IsBsonUndefined);
                case "$ne": return !Test(value, "$eq", operand, null);
                case "$gt": return !value.IsBsonUndefined && SameKind(value, operand) && value.CompareTo(operand) > 0;
                case "$gte": return !value.IsBsonUndefined && SameKind(value, operand) && value.CompareTo(operand) >= 0;
                case "$lt": return !value.IsBsonUndefined && SameKind(value, operand) && value.CompareTo(operand) < 0;
                case "$lte": return !value.IsBsonUndefined && SameKind(value, operand) && value.CompareTo(operand) <= 0;
                case "$in": return operand.AsBsonArray.Any(x => Test(value, x is BsonRegularExpression ? "$regex" : "$eq", x, null));
                case "$nin": return !Test(value, "$in", operand, null);
                case "$exists": return value.IsBsonUndefined != operand.ToBoolean();
                case "$options": return true;
                case "$regex":
                    var regex = operand as BsonRegularExpression ?? new BsonRegularExpression(operand.AsString, operators?.GetValue("$options", "").AsString ?? "");
                    return value.IsString && regex.ToRegex().IsMatch(value.AsString);
                // Only the operators above are known; any other throws, and Execute turns that
                // into a BadValue error, while a real server supports many more query operators.
                default: throw new NotSupportedException("unknown operator " + op);
            }
        }

        private static bool SameKind(BsonValue a, BsonValue b)
        {
            return (a.IsNumeric && b.IsNumeric) || a.BsonType == b.BsonType;
        }

        private static BsonValue Lookup(BsonDocument document, string path)
        {
            BsonValue value = document;
            foreach (var part in path.Split('.'))
            {
                if (!value.IsBsonDocument || !value.AsBsonDocument.TryGetValue(part, out value)) return BsonUndefined.Value;
            }
            return value;
        }

        private static BsonDocument Ok()
        {
            return new BsonDocument("ok", 1.0);
        }

        private static BsonDocument Error(int code, string codeName, string message)
        {
            return new BsonDocument { { "ok", 0.0 }, { "errmsg", message }, { "code", code }, { "codeName", codeName } };
        }

        private void Write(Stream stream, int responseTo, int opCode, Action<BinaryWriter> writeBody)
        {
            var buffer = new MemoryStream();
            var writer = new BinaryWriter(buffer);
            writer.Write(0);
            writer.Write(Interlocked.Increment(ref _nextRequestId));
            writer.Write(responseTo);
            writer.Write(opCode);
            writeBody(writer);
            writer.Flush();
            var bytes = buffer.ToArray();
            BitConverter.GetBytes(bytes.Length).CopyTo(bytes, 0);
            stream.Write(bytes, 0, bytes.Length);
        }

        private static BsonDocument ReadDocument(BinaryReader reader)
        {
            var length = reader.ReadInt32();
            reader.BaseStream.Position -= 4;
            return BsonSerializer.Deserialize<BsonDocument>(reader.ReadBytes(length));
        }

        private static string ReadCString(BinaryReader reader)
        {
            var bytes = new List<byte>();
            byte b;
            while ((b = reader.ReadByte()) != 0) bytes.Add(b);
            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            var read = 0;
            while (read < count)
            {
                var n = stream.Read(buffer, read, count - read);
                if (n == 0) return null;
                read += n;
            }
            return buffer;
        }
    }
}

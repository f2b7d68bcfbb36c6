/*
 * Tests EncryptingStorage wrapped around a MemoryStorage. Storing and reading back with the same
 * secret returns the original text. Reading with a different secret, or reading bytes copied raw
 * under another key, must throw UnauthorizedAccessException. The last case expects stored data to
 * be bound to the key it was written under, not only to the secret.
 */
using CompareProxy;
using NUnit.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace TestCompareProxy
{
    [TestFixture]
    public class TestEncryption
    {
        [Test]
        public void TestConsistency()
        {
            // Same instance and secret for the write and the read, so the round trip must return
            // the sentence unchanged.
            EncryptingStorage storage = new EncryptingStorage(new MemoryStorage(), "dfdfdfdsdfjhsd");
            storage.Store("blah", new MemoryStream(Encoding.UTF8.GetBytes("Once upon a time there were three bears")));
            Stream st = storage.Get("blah");
            var ms = new MemoryStream();
            st.CopyTo(ms);
            var str = Encoding.UTF8.GetString(ms.ToArray());
            Assert.AreEqual("Once upon a time there were three bears", str);
        }

        [Test]
        public void TestFailsWrongSalt()
        {
            MemoryStorage mem = new MemoryStorage();
            EncryptingStorage storage = new EncryptingStorage(mem, "dfdfdfdsdfjhsd");
            storage.Store("blah", new MemoryStream(Encoding.UTF8.GetBytes("Once upon a time there were three bears")));

            // Shares the underlying MemoryStorage but uses another secret; reading the same entry
            // must be refused.
            EncryptingStorage storage2 = new EncryptingStorage(mem, "ksdaqiwuryiqawe");
            Assert.Throws<UnauthorizedAccessException>(() => storage2.Get("blah"));
        }

        [Test]
        public void TestFailsWrongKey()
        {
            MemoryStorage mem = new MemoryStorage();
            EncryptingStorage storage = new EncryptingStorage(mem, "dfdfdfdsdfjhsd");
            storage.Store("blah", new MemoryStream(Encoding.UTF8.GetBytes("Once upon a time there were three bears")));
            //copy it over to the other key
            mem["blah2"] = mem["blah"];
            
            Assert.Throws<UnauthorizedAccessException>(() => storage.Get("blah2"));

        }
    }
}

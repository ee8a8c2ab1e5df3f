using System;
using System.Linq;
using EVTELIX;
using EVTELIX.Network;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;

namespace Tests.Network
{
    [TestFixture]
    public class ClientTests : NetFixture
    {
        [Test]
        public void RegisterAndSync()
        {
            var profile = Register();
            Assert.AreEqual(User(profile).Profile.Username, profile.Username);
        }
    }
}

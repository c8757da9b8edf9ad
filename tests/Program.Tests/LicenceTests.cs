using System;
using System.ComponentModel;
using Engine.MultiThreading.Common;
using Engine.MultiThreading.WebScraper.Override;
using Xunit;

namespace Program.Tests
{
    public class LicenceTests
    {
        [Fact]
        public void EngineCheckedTypeRefusesWithoutKey()
        {
            var e = Assert.Throws<TypeInitializationException>(() => new SafeQueue<int>());
            Assert.IsType<LicenseException>(e.InnerException);
        }

        [Fact]
        public void ScraperCheckedTypeRefusesWithoutKey()
        {
            var e = Assert.Throws<TypeInitializationException>(() => new BadUrlInfo());
            Assert.IsType<LicenseException>(e.InnerException);
        }
    }
}

/*
 * Checks address-to-location lookups against the bundled qqwry.dat, and which strings count as a
 * server address.
 */
using System;
using System.IO;
using Xunit;

namespace Shellx.Tests
{
    public class LocationTests
    {
        /// <summary>
        /// Opened once for the class from an absolute path, so these tests need no temp working
        /// directory.
        /// </summary>
        private static readonly QQWry reader = new QQWry(Path.Combine(AppContext.BaseDirectory, "qqwry.dat"));

        [Theory]
        [InlineData("0.0.0.0", "互联网", "公网地址")]
        [InlineData("10.1.2.3", "局域网", "A类私有地址")]
        [InlineData("50.0.0.1", "互联网", "公网地址")]
        [InlineData("127.0.0.1", "本机地址", "环回地址")]
        [InlineData("150.0.0.1", "互联网", "公网地址")]
        [InlineData("192.168.1.10", "局域网", "C类私有地址")]
        [InlineData("255.255.255.255", "互联网", "公网地址")]
        public void An_address_gets_the_texts_of_its_range(string ip, string country, string area)
        {
            IPLocation location = reader.GetIPLocation(ip);
            Assert.Equal(country, location.country);
            Assert.Equal(area, location.area);
        }

        [Theory]
        [InlineData("192.168.1.10", true)]
        [InlineData("192.168.1.256", false)]
        [InlineData("server.local", false)]
        [InlineData("-", false)]
        public void Only_a_dotted_IPv4_address_is_a_server_address(string ip, bool expected)
        {
            // An octet of 256, a host name and "-" are all rejected; only four dotted numbers in
            // range pass.
            Assert.Equal(expected, server_config.IsServerAddress(ip));
        }
    }
}

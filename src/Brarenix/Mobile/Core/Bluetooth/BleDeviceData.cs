/*
 * Holds one advertised reader. Identity is its address: Equals and GetHashCode use only Address,
 * and Update copies every other field. That lets a fresh advertisement refresh an existing entry
 * in place. Ordering is by name, ignoring case, then by address.
 */
using System;

namespace Brarenix.Mobile.Core.Bluetooth
{
    /// <summary>
    /// One reader as advertised; two are equal when their address is, and they sort by name, then
    /// address.
    /// </summary>
    public class BleDeviceData : IComparable<BleDeviceData>, IEquatable<BleDeviceData>
    {
        public string Name { get; set; }

        public string Address { get; set; }

        public int RSSI { get; set; }

        public DateTime UpdatedAt { get; set; }

        public string ServiceUUID { get; set; }

        /// <summary>
        /// Address is not copied, because it is what makes the two objects the same reader.
        /// </summary>
        public void Update(BleDeviceData other)
        {
            Name = other.Name;
            RSSI = other.RSSI;
            UpdatedAt = other.UpdatedAt;
            ServiceUUID = other.ServiceUUID;
        }

        public int CompareTo(BleDeviceData other)
        {
            // For example, "bio entrance" and "Bio Entrance" tie on name, so their addresses
            // decide the order.
            var byName = string.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase);
            return byName != 0 ? byName : string.CompareOrdinal(Address, other.Address);
        }

        public bool Equals(BleDeviceData other)
        {
            return other != null && Address == other.Address;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BleDeviceData);
        }

        public override int GetHashCode()
        {
            // Uses the same field as Equals, so equal readers share a hash; a null address hashes
            // to 0.
            return Address?.GetHashCode() ?? 0;
        }
    }
}

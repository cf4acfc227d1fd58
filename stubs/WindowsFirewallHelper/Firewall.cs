// Stand-in for WindowsFirewallHelper: there is no Windows firewall here, so no rule is listed and none can be added.
using System;
using System.Collections;
using System.Collections.Generic;

namespace WindowsFirewallHelper
{
    [Flags]
    public enum FirewallProfiles
    {
        Domain = 1,
        Private = 2,
        Public = 4
    }

    public enum FirewallAction
    {
        Block,
        Allow
    }

    public enum FirewallDirection
    {
        Inbound,
        Outbound
    }

    public class FirewallProtocol : IEquatable<FirewallProtocol>
    {
        public static readonly FirewallProtocol TCP = new FirewallProtocol(6);
        public static readonly FirewallProtocol UDP = new FirewallProtocol(17);

        public FirewallProtocol(int protocolNumber)
        {
            ProtocolNumber = protocolNumber;
        }

        public int ProtocolNumber { get; }

        public bool Equals(FirewallProtocol other) => !ReferenceEquals(other, null) && other.ProtocolNumber == ProtocolNumber;
        public override bool Equals(object obj) => Equals(obj as FirewallProtocol);
        public override int GetHashCode() => ProtocolNumber;
        public static bool operator ==(FirewallProtocol left, FirewallProtocol right) => ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        public static bool operator !=(FirewallProtocol left, FirewallProtocol right) => !(left == right);
        public override string ToString() => ProtocolNumber == 6 ? "TCP" : ProtocolNumber == 17 ? "UDP" : ProtocolNumber.ToString();
    }

    public interface IRule
    {
        FirewallAction Action { get; set; }
        string ApplicationName { get; set; }
        FirewallDirection Direction { get; set; }
        string FriendlyName { get; }
        bool IsEnable { get; set; }
        FirewallProfiles Profiles { get; }
        FirewallProtocol Protocol { get; set; }
    }

    internal class ApplicationRule : IRule
    {
        public FirewallAction Action { get; set; }
        public string ApplicationName { get; set; }
        public FirewallDirection Direction { get; set; }
        public string FriendlyName { get; set; }
        public bool IsEnable { get; set; } = true;
        public FirewallProfiles Profiles { get; set; }
        public FirewallProtocol Protocol { get; set; }
    }

    /// <summary>
    /// The rules of the system firewall: none here; adding or removing one fails.
    /// </summary>
    public class FirewallRuleCollection : ICollection<IRule>
    {
        public int Count => 0;
        public bool IsReadOnly => true;
        public void Add(IRule item) => throw new NotSupportedException("There is no Windows firewall on this system.");
        public bool Remove(IRule item) => throw new NotSupportedException("There is no Windows firewall on this system.");
        public void Clear() => throw new NotSupportedException("There is no Windows firewall on this system.");
        public bool Contains(IRule item) => false;
        public void CopyTo(IRule[] array, int arrayIndex) { }
        public IEnumerator<IRule> GetEnumerator() => ((IEnumerable<IRule>)new IRule[0]).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class FirewallManager
    {
        public static FirewallManager Instance { get; } = new FirewallManager();

        public FirewallRuleCollection Rules { get; } = new FirewallRuleCollection();

        public IRule CreateApplicationRule(FirewallProfiles profiles, string name, FirewallAction action, string filename, FirewallProtocol protocol)
        {
            return new ApplicationRule
            {
                Profiles = profiles,
                FriendlyName = name,
                Action = action,
                ApplicationName = filename,
                Protocol = protocol
            };
        }
    }
}

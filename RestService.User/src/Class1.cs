/*
 * Keeps an in-memory list of login sessions, each identified by a Guid and expiring after an idle
 * timeout, and lets a session take an exclusive write lock on a device identified by MAC address.
 * Every public operation first runs CleanUp to drop expired sessions. Operations taking a session
 * id look it up through CheckAccess, which also pushes that session's expiry forward. A session
 * holding any lock never counts as timed out, so its locks last until released. UserInfo holds the
 * per-session state that UserService reads and changes.
 */
using RestService.Login;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace RestService.User
{
    public class UserService
    {
        private static UserService _instance;
        public List<UserInfo> Sessions { get; } = new List<UserInfo>();
        /// <summary>
        /// Idle timeout in milliseconds (300000 is 5 minutes), read when each UserInfo is created,
        /// so changing it affects only sessions created afterwards.
        /// </summary>
        public int Timeout { get; set; } = 300000;

        public static UserService Instance
        {
            get
            {
                // Created on first access and reused by later accesses.
                var instance = _instance ?? new UserService();
                _instance = instance;
                return instance;
            }
        }

        public Guid Login(string login)
        {
            CleanUp();

            // A login that already has a live session gets its existing id back instead of a
            // second session, and this lookup does not renew that session's timer.
            var userInfo = Sessions.FirstOrDefault(x => x.Login == login);

            if (userInfo != null)
                return userInfo.Id;

            var guid = Guid.NewGuid();

            Sessions.Add(new UserInfo(Timeout) { Id = guid, Login = login });

            return guid;
        }

        public bool RenewLogin(Guid sessionId)
        {
            var userInfo = CheckAccess(sessionId);

            if (userInfo != null)
            {
                userInfo.RenewTimer();
                return true;
            }

            return false;
        }

        public bool SetWriteLock(Guid sessionId, PhysicalAddress mac)
        {
            var userInfo = CheckAccess(sessionId);

            // Write lock exists for MAC address of any session
            if (userInfo == null || Sessions.SelectMany(x => x.LockedDevices).Any(x => Equals(x, mac)))
                return false;

            userInfo.LockedDevices.Add(mac);
            return true;
        }

        public bool ReleaseWriteLock(Guid sessionId, PhysicalAddress mac)
        {
            var userInfo = CheckAccess(sessionId);

            // Write lock does not exist for MAC address of this session
            if (userInfo == null || !userInfo.LockedDevices.Any(x => Equals(x, mac)))
                return false;

            // Only the owning session reaches this point, so locks held by other sessions on the
            // same MAC are left untouched.
            userInfo.LockedDevices.Remove(mac);
            return true;
        }

        public bool CheckWriteLock(Guid sessionId, PhysicalAddress mac)
        {
            // If session is available
            if (CheckAccess(sessionId) != null)
            {
                // True if any session holds the MAC, not only the caller's session.
                return Sessions.SelectMany(x => x.LockedDevices).Any(x => Equals(x, mac));
            }

            return false;
        }

        public UserInfo CheckAccess(Guid sessionId)
        {
            CleanUp();

            var userInfo = Sessions.FirstOrDefault(x => x.Id == sessionId);

            userInfo?.RenewTimer();

            return userInfo;
        }

        private void CleanUp()
        {
            // ToList snapshots the expired sessions first, because removing from Sessions while
            // enumerating the Where query would throw.
            foreach (var session in Sessions.Where(x => x.IsTimedOut).ToList())
            {
                Sessions.Remove(session);
            }
        }
    }
}

namespace RestService.Login
{
    public class UserInfo
    {
        public Guid Id { get; set; }
        public DateTime TimeOutAt { get; set; }
        public string Login { get; set; }
        public long TimeoutAfterMSSeconds { get; }
        /// <summary>
        /// Any held lock keeps the session alive regardless of TimeOutAt.
        /// </summary>
        public bool IsTimedOut => !LockedDevices.Any() && DateTime.Now > TimeOutAt;
        public List<PhysicalAddress> LockedDevices { get; } = new List<PhysicalAddress>();

        public UserInfo(int timeout)
        {
            TimeoutAfterMSSeconds = timeout;
            // Sets the first expiry to now plus the timeout.
            RenewTimer();
        }

        public void RenewTimer()
        {
            TimeOutAt = DateTime.Now.AddMilliseconds(TimeoutAfterMSSeconds);
        }

        public override string ToString()
        {
            string locks = string.Join(", ", LockedDevices);
            return $"{Login} {locks} until {TimeOutAt}";
        }
    }
}

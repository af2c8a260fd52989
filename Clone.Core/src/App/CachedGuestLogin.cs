/*
 * Decides what to do with cached guest credentials after a login attempt, and queues the resulting
 * save or delete so it can be carried out later. Judge maps whether the server answered, plus its
 * return code, to a verdict. Apply does the same and also records a drop in a
 * GuestCredentialBuffer when the verdict is DropAndRegister. The buffer holds at most one pending
 * drop flag and one pending id/password pair under a lock, and FlushTo takes both at once and
 * replays them through the caller's delete and save callbacks.
 */
using System;

namespace Clone.Core.App
{
    public static class CachedGuestLogin
    {
        public const int WrongCredentials = -1101;

        public static bool IsCredentialRefusal(int ret)
        {
            // The refusal codes are WrongCredentials and the two -900x codes; any other nonzero
            // code is not treated as a refusal.
            return ret == WrongCredentials || ret == -9001 || ret == -9003;
        }

        public static CachedGuestVerdict Judge(bool serverAnswered, int ret)
        {
            // A missing answer or a non-refusal error leaves the cache alone; only success (0) or
            // an explicit refusal changes anything, e.g. (true, -9001) gives DropAndRegister while
            // (true, -5) gives Keep.
            if (!serverAnswered)
            {
                return CachedGuestVerdict.Keep;
            }
            if (ret == 0)
            {
                return CachedGuestVerdict.Accepted;
            }
            if (!IsCredentialRefusal(ret))
            {
                return CachedGuestVerdict.Keep;
            }
            return CachedGuestVerdict.DropAndRegister;
        }

        public static CachedGuestVerdict Apply(bool serverAnswered, int ret, GuestCredentialBuffer buffer)
        {
            CachedGuestVerdict verdict = Judge(serverAnswered, ret);
            if (verdict == CachedGuestVerdict.DropAndRegister)
            {
                buffer.Drop();
            }
            return verdict;
        }
    }

    public sealed class GuestCredentialBuffer
    {
        private readonly object mLock = new object();

        private bool mDrop;

        private string mId;

        private string mPwd;

        public void Set(string id, string password)
        {
            lock (mLock)
            {
                mId = id;
                mPwd = password;
            }
        }

        public void Drop()
        {
            lock (mLock)
            {
                // Drop discards a pending Set, but a Set after Drop leaves mDrop set, so the next
                // flush deletes first and then saves the new pair.
                mDrop = true;
                mId = null;
                mPwd = null;
            }
        }

        public bool TryTake(out bool drop, out string id, out string password)
        {
            lock (mLock)
            {
                drop = mDrop;
                id = mId;
                password = mPwd;
                // A pending password with a null id does not count as pending work.
                bool had = mDrop || mId != null;
                mDrop = false;
                mId = null;
                mPwd = null;
                return had;
            }
        }

        public bool FlushTo(Action delete, Action<string, string> save)
        {
            if (!TryTake(out bool drop, out string id, out string password))
            {
                return false;
            }
            // Delete runs before save, so a drop followed by a new Set ends with the new
            // credentials stored; both callbacks run after the lock has been released.
            if (drop)
            {
                delete();
            }
            if (id != null)
            {
                save(id, password);
            }
            return true;
        }
    }
}

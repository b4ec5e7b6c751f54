/*
 * Enums for a SQLite layer; both Flags enums hold bit masks that are combined with bitwise OR.
 */
using System;

namespace SQLite
{
    [Flags]
    public enum CreateFlags
    {
        None = 0,
        ImplicitPK = 1,
        ImplicitIndex = 2,
        /// <summary>
        /// Equals ImplicitPK | ImplicitIndex, since 1 | 2 = 3.
        /// </summary>
        AllImplicit = 3,
        AutoIncPK = 4,
        FullTextSearch3 = 256,
        FullTextSearch4 = 512
    }

    public enum CreateTableResult
    {
        Created = 0,
        Migrated = 1
    }

    public enum NotifyTableChangedAction
    {
        Insert = 0,
        Update = 1,
        Delete = 2
    }

    [Flags]
    public enum SQLiteOpenFlags
    {
        ReadOnly = 1,
        ReadWrite = 2,
        Create = 4,
        NoMutex = 32768,
        FullMutex = 65536,
        SharedCache = 131072,
        PrivateCache = 262144,
        ProtectionComplete = 1048576,
        ProtectionCompleteUnlessOpen = 2097152,
        /// <summary>
        /// Not a single bit: 3145728 equals ProtectionComplete | ProtectionCompleteUnlessOpen
        /// (1048576 + 2097152), so a HasFlag test for it needs both bits set.
        /// </summary>
        ProtectionCompleteUntilFirstUserAuthentication = 3145728,
        ProtectionNone = 4194304
    }
}

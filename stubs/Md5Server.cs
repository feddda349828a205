// Stand-in for the site's MD5 account server (the Md5Server web service and its RegistrationClient),
// which can't be had here. One in-memory store, shared by all instances under a lock, with only
// the members the pages call.
using System;
using System.Collections.Generic;
using System.Data;

namespace Md5Server
{
    public class data : IDisposable
    {
        internal class Account
        {
            public string Password;
            public int Balance;
            public int Type;
            public List<object[]> Records = new List<object[]>();
        }

        internal static readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();

        public bool Login(string email, string password, ref int balance)
        {
            lock (Accounts)
            {
                Account account;
                if (!Accounts.TryGetValue(email, out account) || account.Password != password)
                    return false;
                balance = account.Balance;
                return true;
            }
        }

        public bool ChangePassword(string email, string oldPassword, string newPassword, string ip, ref int balance, ref int type)
        {
            lock (Accounts)
            {
                Account account;
                if (!Accounts.TryGetValue(email, out account) || account.Password != oldPassword)
                    return false;
                account.Password = newPassword;
                balance = account.Balance;
                type = account.Type;
                return true;
            }
        }

        public int Charge(string oid, string ip, string email, int amount, int point, ref int balance)
        {
            lock (Accounts)
            {
                Account account = Find(email);
                account.Balance += point;
                account.Records.Add(new object[] { DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "charge", oid, amount.ToString(), point });
                return balance = account.Balance;
            }
        }

        /// <summary>
        /// line: time|email|amount|name|time text|bank
        /// </summary>
        public void remit(string line)
        {
            string[] fields = line.Split('|');
            lock (Accounts)
            {
                Find(fields[1]).Records.Add(new object[] { fields[0], "remit", fields[5], fields[2], 0 });
            }
        }

        public DataTable GetHistory(string email, ref int balance, ref int win, ref int lose)
        {
            DataTable table = new DataTable("history");
            foreach (string column in new string[] { "time", "kind", "order", "amount" })
                table.Columns.Add(column);
            table.Columns.Add("points", typeof(int));
            lock (Accounts)
            {
                Account account = Find(email);
                foreach (object[] record in account.Records)
                    table.Rows.Add(record);
                balance = account.Balance;
            }
            return table;
        }

        static Account Find(string email)
        {
            Account account;
            if (email == null || !Accounts.TryGetValue(email, out account))
                throw new ArgumentException("No such account: " + email);
            return account;
        }

        public void Dispose()
        {
        }
    }
}

public class RegistrationClient : IDisposable
{
    public string Register(string email, string password, string ip)
    {
        lock (Md5Server.data.Accounts)
        {
            if (Md5Server.data.Accounts.ContainsKey(email))
                return "The email " + email + " is already registered.";
            Md5Server.data.Accounts.Add(email, new Md5Server.data.Account { Password = password });
            return "";
        }
    }

    public void Dispose()
    {
    }
}

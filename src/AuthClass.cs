/*
 * Turns a birthday stored in PlayerPrefs as year-month-day text into the player's age. When no
 * birthday is stored, it saves a fresh random player identifier and returns null, which makes the
 * caller show the real-name form.
 */
using System;
using System.Linq;
using UnityEngine;

public class AuthClass
{
    public int age { get; private set; }

    public static AuthClass CreateAuth()
    {
        var birStr = PlayerPrefs.GetString(AuthUtils.PlayerBir);

        if (!string.IsNullOrEmpty(birStr))
        {
            AuthClass auth = new AuthClass();

            // Expects exactly three numeric parts. A missing or non-numeric part makes int.Parse
            // throw here instead of returning null.
            int[] birs = birStr.Split('-').Select(x => int.Parse(x)).ToArray();
            DateTime birthday = new DateTime(birs[0], birs[1], birs[2]);
            auth.age = DateTime.Now.Year - birthday.Year;
            // Takes one year off when this year's birthday is still ahead. For example, birth
            // month 9 with a current month of 3 lowers the plain year difference by one.
            if ((birthday.Month > DateTime.Now.Month) || (birthday.Month == DateTime.Now.Month && birthday.Day > DateTime.Now.Day))
            {
                auth.age = auth.age - 1;
            }
            return auth;
        }
        // 生日为空则推出实名认证弹窗
        PlayerPrefs.SetString(AuthUtils.PlayerPi, Guid.NewGuid().ToString("N"));
        return null;
    }
}

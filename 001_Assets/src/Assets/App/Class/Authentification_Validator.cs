/*
 * Checks user-entered account fields against format rules and checks a login/password pair against
 * stored users. DataValidation sets one flag per field in a UserDataValidationResult, using the
 * regex helpers below or a plain emptiness test, while Authentification queries UserDAO by login
 * and fills a UserAuthentificationResult.
 */
using QuickSizeBO;
using QuicksizeDAL;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Assets.App.Class
{
    /// <summary>
    /// Each flag is true when that field failed its check, so fully valid input leaves all of them
    /// false.
    /// </summary>
    public class UserDataValidationResult
    {
        public bool InvalidLoginFormat { get; set; }
        public bool InvalidPasswordFormat { get; set; }
        public bool InvalidMailFormat { get; set; }
        public bool InvalidFirstName { get; set; }
        public bool InvalidLastName { get; set; }
        public bool InvalidCompanyName { get; set; }
        public bool InvalidJobTitle { get; set; }
        public bool InvalidPhone {get;set;}
        public bool InvalidZipCode { get; set; }
    }

    public class UserAuthentificationResult
    {
        public bool InvalidLogin { get; set; }
        public bool InvalidPassword { get; set; }
        public int UserID { get; set; }
    }

    public static class Authentification_Validator
    {
        /// <summary>
        /// Omitted fields default to empty and are therefore reported invalid:
        /// DataValidation("abc") clears only InvalidLoginFormat, so callers read just the flags for
        /// the fields they collect.
        /// </summary>
        public static UserDataValidationResult DataValidation (string _login, string _password="", string _mail="", string _first_name="", string _last_name="", 
            string _company_name="",
            string _job_title="", string _telephone="", string _zipCode="")
        {
            UserDataValidationResult result = new UserDataValidationResult();
            result.InvalidLoginFormat = (String.IsNullOrEmpty(_login) || !LoginFormatIsValid(_login));
            result.InvalidPasswordFormat = (String.IsNullOrEmpty(_password) || !PasswordFormatIsValid(_password));
            result.InvalidMailFormat = (String.IsNullOrEmpty(_mail) || !MailFormatIsValid(_mail));
            result.InvalidFirstName = (String.IsNullOrEmpty(_first_name) || !NameFormatIsValid(_first_name));
            result.InvalidLastName = (String.IsNullOrEmpty(_last_name) || !NameFormatIsValid(_last_name));
            // These four fields are only required to be non-empty; their content is not checked.
            result.InvalidCompanyName = String.IsNullOrEmpty(_company_name);
            result.InvalidPhone = String.IsNullOrEmpty(_telephone);
            result.InvalidJobTitle = String.IsNullOrEmpty(_job_title);
            result.InvalidZipCode = String.IsNullOrEmpty(_zipCode);           

            return result;
        }

        public static UserAuthentificationResult Authentification(string _login, string _password)
        {
            UserAuthentificationResult result = new UserAuthentificationResult();
            result.InvalidLogin = true;
            result.InvalidPassword = true;

            UserDAO userDAO = new UserDAO();

            List<UserModel> users = userDAO.GetUsersIDLoginPassword(_login);

            // Any returned row marks the login as existing, even if no password matches.
            if (users.Count > 0)
            {
                result.InvalidLogin = false;
            }

            // The comparison is exact and case-sensitive; if several rows match, the id of the
            // last one is kept, and UserID stays 0 if none does.
            foreach (UserModel user in users)
            {
                //Si le mot de passe est vide on retourne faux 
                if(!String.IsNullOrEmpty(user.password) && _password.Equals(user.password))
                {
                    result.InvalidPassword = false;
                    result.UserID = user.id;
                }
            }           

            return result;
        }

        public static bool LoginFormatIsValid(string login)
        {
            // 3 to 20 ASCII letters or digits: "abc12" passes, while "ab" and "abc_12" fail.
            return Regex.IsMatch(login, @"^[a-zA-Z0-9]{3,20}$");
        }

        public static bool PasswordFormatIsValid (string password)
        {
            // Needs at least 8 characters including a digit and an ASCII letter: "password1"
            // passes, "password" fails.
            return Regex.IsMatch(password, @"((?=.*\d)(?=.*[a-zA-Z]).{8,30})");
        }

        public static bool MailFormatIsValid(string mail)
        {
            // Needs an @, then a domain containing a dot and ending in two or more letters.
            return Regex.IsMatch(mail, @"^[A-Za-z0-9._+\-\']+@[A-Za-z0-9.\-]+\.[A-Za-z]{2,}$");
        }

        public static bool NameFormatIsValid(string name)
        {
            // 2 to 20 characters, each a letter, one of the À-ú accented range, a space, comma,
            // period, apostrophe or hyphen.
            return Regex.IsMatch(name, @"^[A-Za-zÀ-ú ,.'-]{2,20}$");
        }

        public static bool IsInt(string text)
        {
            // Digits only, with no sign and no length limit, so a passing string may still not fit
            // in an int.
            return Regex.IsMatch(text, "^[0-9]+$");
        }

        public static bool IsStringWithNoSpecialChars(string text)
        {
            return Regex.IsMatch(text, "^[a-zA-Z0-9]+$");
        }

    }
}

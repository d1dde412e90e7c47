/*
 * Shows one online exam inside a web view. On the page's first appearance, LoadExamData builds an
 * exam key from the exam's status, downloads exam data from the school API using the user's token,
 * and loads it into the browser control. PageHtml wraps that data in a generated AngularJS page,
 * passing the data and a connection config to the page scripts as hidden inputs. The hardware back
 * button is swallowed, so the page's own back button, which pops navigation, is the way out.
 */
using System;
using System.Net.Http;
using pridelia.Exception;
using pridelia.Models.OnlineExam;
using pridelia.Models.UserInterface;
using pridelia.Models.Users;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace pridelia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnlineExamPage : ContentPage
    {
        /// <summary>
        /// Set only after the first LoadExamData call finishes. LoadExamData catches every
        /// exception, so this becomes true even after a failed load, and reappearing never retries.
        /// </summary>
        private bool pageLoaded = false;
        private SchoolUser suser;
        private OnlineExamsBean ebean;

        /// <summary>
        /// Neither argument is checked for null; LoadExamData and PageHtml dereference both.
        /// </summary>
        public OnlineExamPage(SchoolUser user, OnlineExamsBean ebean)
        {
            InitializeComponent();
            this.suser = user;
            this.ebean = ebean;
        }
        protected async override void OnAppearing()
        {
            // Sent on every appearance, before the load guard, so subscribers get it even when the
            // page only reappears.
            MessagingCenter.Send(this, "preventLandScape");
            if (!pageLoaded)
            {
                await this.LoadExamData();
                pageLoaded = true;
            }
        }
        /// <summary>
        /// Hides the browser and shows the spinner while loading. The browser becomes visible again
        /// only if the whole fetch succeeds.
        /// </summary>
        private async System.Threading.Tasks.Task LoadExamData()
        {
            try
            {
                this.browser.IsVisible = false;
                this.activityIndicator.IsVisible = true;
                // Runs before any request. Anything it throws reaches the catch block below like
                // any other failure.
                ErrorHandling.CheckConnectivity(true);
                // Stays empty for any status other than the four listed, and the API URL is then
                // built with an empty id. For example, Id 12 with ACTIVE gives "12_", and Id 12
                // with BEEN_ANSWERED, Answers "abc", Start 5 and End 9 gives "12_abc_5_9".
                String examId = "";
                if (this.ebean.Status == OnlineExamStatus.ACTIVE.ToString())
                {
                    examId = this.ebean.Id + "_";
                }
                else if (this.ebean.Status == OnlineExamStatus.PASSED.ToString())
                {
                    examId = this.ebean.Id + "_";
                }
                else if (this.ebean.Status == OnlineExamStatus.BEEN_ANSWERED.ToString())
                {
                    examId = this.ebean.Id + "_" + this.ebean.Answers + "_" + this.ebean.Start + "_" + this.ebean.End;
                }
                else if (this.ebean.Status == OnlineExamStatus.AVAILABLE_ANSWER.ToString())
                {
                    examId = this.ebean.Id + "_";
                }
                // The same examId is later written into the page's config box, so the page scripts
                // see the key used for this request.
                string url = this.suser.ApiUrl(Models.Api.API.ONLINE_EXAM, examId, "");
                using HttpClient httpClient = new HttpClient();
                // The API reads the user's token from this header. The same token is also handed
                // to the page through configBox.
                httpClient.DefaultRequestHeaders.Add(User.USER_TOKEN_HEADER_NAME, this.suser.User.Token);
                // GetStringAsync throws HttpRequestException on a non-success status. That skips
                // the remaining lines and goes to HandleException.
                string html = await httpClient.GetStringAsync(url);
                this.browser.Source = new HtmlWebViewSource { Html = PageHtml(html, examId) };
                this.browser.IsVisible = true;
            }
            catch (System.Exception ex)
            {
                await ErrorHandling.HandleException(this, ex, PagePopMode.NORMAL);
            }
            finally
            {
                // Runs on both success and failure, so the spinner never stays up. After a failure
                // the browser stays hidden.
                this.activityIndicator.IsRunning = false;
                this.activityIndicator.IsVisible = false;
            }
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled, so it does not leave the page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private async void BakBtn_Clicked(object sender, EventArgs e)
        {
            await this.Navigation.PopAsync();
        }

        /// <summary>
        /// Only the two hidden inputs at the end depend on the arguments and the user; all other
        /// markup is fixed. The Angular bindings read a TExam object from AppExamController in the
        /// external scripts.
        /// </summary>
        private string PageHtml(string data,string examId)
        {
            System.Text.StringBuilder html = new System.Text.StringBuilder();
            html.Append("<!DOCTYPE html><html>");
            html.Append("<head><link href='https://resources.example/PrideLia/themes_v1_15/Theme1001/FStyle.css' type='text/css' rel='stylesheet' />");
            html.Append("<script type='text/javascript' src='https://resources.example/Pridelia/Scripts/V2_0/angular-data.js'></script>");
            html.Append("<script type='text/javascript' src='https://resources.example/PrideLia/Scripts/V1_0/app_V2.min.js'></script>");
            // Below 768px width, the answer and question panels become full-width and stack in a
            // column, with the answer panel first because of its order of 1.
            html.Append("<style>@media only screen and (max-width :768px){#answerDiv,#questionDiv{width:100%;display:block}#Wrapper{-webkit-flex-direction:column;display:flex;flex-direction:column;width:100%}#answerDiv{max-width:100%;order:1}#questionDiv{order:2}}</style>");
            html.Append("</head>");
            html.Append("<body ng-app='mobileApp' ng-controller='AppExamController' class='pageBody'>");
            html.Append("<div class='bakTable'><div class='bakTable2'><div class='bakTable3'><div class='bakTable4'><div class='bakTable5'><div class='table0'><div class='pbody'><div class='table1'>");
            html.Append("<div class='defaultMainBody'><article class='centerTD'><div class='centerTDBody'>");
            html.Append("<div id='mainTable'>");
            html.Append("<form id='testExamForm'>");
            html.Append("<div id='Wrapper'>");
            html.Append("<div ng-if=\"TExam.Msg != ''\"><h2 class='bg-danger' style='text-align:center'>{{texam.msg}}</h2></div>");
            html.Append("<div id='answerDiv' ng-if='TExam.showOptionsPanel' style='font-size:smaller;background-color:white;border:1px silver solid;border-radius:5px;padding-right:3px;min-width:150px;float:right'>");
            html.Append("<div ng-if=\"TExam.submitDate != ''\"><label> تاريخ ارسال : {{TExam.submitDate}}</label></div>");
            html.Append("<div ng-if=\"TExam.answerTime != ''\"><label> مدت پاسخ : {{TExam.answerTime}}</label></div>");
            html.Append("<div ng-if=\"TExam.TAnswer >= 0\"><label>پاسخ صحيح : {{TExam.TAnswer}}</label></div>");
            html.Append("<div ng-if=\"TExam.FAnswer >= 0\"><label>پاسخ غلط : {{TExam.FAnswer}}</label></div>");
            html.Append("<div ng-if=\"TExam.WAnswer >= 0\"><label>بدون پاسخ : {{TExam.WAnswer}}</label></div>");
            html.Append("<div ng-if=\"TExam.Grade != ''\"><label>نمره :</label> <label style='direction:ltr'>{{TExam.Grade}} %</label></div>");
            html.Append("<table id='answerTable' style='width:100%'>");
            html.Append("<thead>");
            html.Append("<tr style='height:40px; border-bottom:1px solid silver'>");
            html.Append("<td></td>");
            html.Append("<td style='width: 15px; border-right: 1px solid silver' ng-repeat='Option in TExam.Options'><div style='transform:rotate(270deg)'>گزينه{{::Option}}</div></td>");
            html.Append("</tr>");
            html.Append("</thead>");
            // One row per question. Each option cell holds a radio bound to Question.val, and the
            // cell is coloured green when the option equals Question.TAnswer.
            html.Append("<tr ng-repeat='Question in TExam.Questions' style='background-color:{{ Question.bgcolor }}'>");
            // This extra radio with value 0 appears only while the exam status is 'Active'. Its
            // change handler passes 0 instead of 1 to markOptionRow.
            html.Append("<td><span>سوال {{::Question.num}}</span><input title='عدم انتخاب' ng-if=\"(TExam.status == 'Active')\" type='radio' style='width:12px;height:12px;cursor:pointer;margin-left:5px' class='pull-left' ng-disabled='TExam.disableOptions' ng-value='0' ng-change='markOptionRow({{Question.num}}, 0)' ng-model='Question.val'></td>");
            html.Append("<td ng-repeat='Option in TExam.Options' style=\"border-right:1px solid silver;text-align:center;{{ (Question.TAnswer == Option) ? 'background-color:Green' : '' }}\"><input title='گزينه {{Option}}' type='radio' ng-disabled='TExam.disableOptions' style='width:18px;height:18px;cursor:pointer' ng-value='{{Option}}' ng-change='markOptionRow({{Question.num}}, 1)' ng-model='Question.val'></td>");
            html.Append("</tr>");
            html.Append("</table>");
            // The submit button exists only while the status is 'Active'; TExam.disableSubmit can
            // still disable it.
            html.Append("<button style='margin:5px' class='btn btn-primary pull-left' ng-if=\"(TExam.status == 'Active')\" ng-disabled='TExam.disableSubmit' ng-click='Submit()'>ارسال پاسخها</button>");
            html.Append("</div>");
            html.Append("<div id='questionDiv' ng-if='TExam.showQuestionPanel' style='border: 1px silver solid;border-radius:5px;overflow:hidden;padding:0px 5px;height:1500px'>");
            html.Append("<div style='font-weight: bold;margin:0px 10px'>{{::TExam.Title}}</div>");
            html.Append("<div ng-if=\"(TExam.status == 'Active')\">");
            // The bar type depends on TExam.Progress: 50 or more is info, 21 to 49 is warning, and
            // 20 or less is danger. For example, 35 gives warning and 20 gives danger.
            html.Append("<div style='margin:0px 10px'><div class='pull-right'>زمان باقيمانده : {{TExam.reminderSpan}}</div><div style='width:200px;margin-right:10px' class='pull-right'><uib-progressbar animate='false' max='100' value='TExam.Progress' type=\"{{(TExam.Progress < 50) ? (TExam.Progress > 20 ? 'warning' : 'danger') : 'info'}}\">{{TExam.Progress}}%</uib-progressbar></div></div>");
            // Hidden inputs bound to the timer fields, so their values live in the Angular model
            // without being shown.
            html.Append("<div style='display: none'>");
            html.Append("<input ng-model='TExam.spanedTime' type='text' value='0' />");
            html.Append("<input ng-model='TExam.Time' type='text' />");
            html.Append("<input ng-model='TExam.startTime' type='text' />");
            html.Append("</div>");
            html.Append("</div>");
            html.Append("<div ng-if=\"(TExam.answerFile != '')\">");
            html.Append("<a target='_blank' ng-href='{{::TExam.answerFileLink}}'>دانلود فايل پاسخ</a>");
            html.Append("</div>");
            html.Append("<div style='clear:both'>");
            // TExam.QType picks the viewer for the question file: an image for jpg, an embed for
            // swf, and an iframe for pdf. Any other value shows no question file.
            html.Append("<div ng-if=\"TExam.QType == 'jpg'\" style='max-height:1200px;width:100%;overflow:auto'><img ng-src='{{::TExam.questionFileLink}}' style='width:100%;height:auto'/></div>");
            html.Append("<embed ng-if=\"TExam.QType == 'swf'\" width='100%' ng-src='{{::TExam.questionFileLink}}' />");
            html.Append("<div ng-if=\"TExam.QType == 'pdf'\">");
            html.Append("<input id='questionFileLink' type='hidden' value='{{::TExam.pdfQuestionFileLink}}' />");
            // The iframe sets its own src, on load, from the hidden input above.
            html.Append("<iframe id='pdfViewer' style='width:100%; height:{{::TExam.questionFileFrameHeight}}' onload=\"this.src = document.getElementById('questionFileLink').value\"></iframe>");
            html.Append("</div>");
            html.Append("</div>");
            html.Append("</div>");
            html.Append("</div>");
            html.Append("</form>");
            html.Append("</div>");
            html.Append("</div></article></div>");
            html.Append("</div></div></div></div></div></div></div></div>");
            // Double quotes in the fetched data become &#34; so the whole text stays inside this
            // double-quoted value attribute for the page script to read.
            html.Append(String.Format("<input type='hidden' id='settingBox' value=\"{0}\" />", data.Replace("\"", "&#34;")));
            // Six values joined by semicolons in a fixed order: base URL, school URL, Tprefix,
            // token, exam key and penalty. They are inserted as they are into a single-quoted
            // attribute, so any reader must split them in this same order.
            html.Append(String.Format("<input type='hidden' id='configBox' value='{0};{1};{2};{3};{4};{5}' />", 
                this.suser.School.BaseUrl, this.suser.School.Url, this.suser.School.Tprefix, this.suser.User.Token, examId, this.ebean.Penalty));
            html.Append("</body>");
            html.Append("</html>");
            return html.ToString();
        }
    }
}

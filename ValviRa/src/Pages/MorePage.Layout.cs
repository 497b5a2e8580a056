/*
 * Builds a scrolling menu whose row taps, colours and visibility all bind to view-model
 * properties.
 */
using Xamarin.Forms;
using ValviRa.Controls;
using ImageCircle.Forms.Plugin.Abstractions;

namespace ValviRa.Pages
{
	public partial class MorePage : ValviRa.Controls.WeddingPageBase
	{
		/// <summary>
		/// Every binding is a bare path, so each one resolves against the page's BindingContext.
		/// </summary>
		private void InitializeComponent()
		{
			this.SetBinding(Page.TitleProperty, "PageTitle");
			this.SetBinding(WHModelPage.NavigationIconProperty, "NavigationIcon");
			this.SetBinding(WHModelPage.LeftNavigationCommandProperty, "CancelCommand");

			// Email verification reminder
			var reminder = new AccountSetupReminderView();
			reminder.SetBinding(VisualElement.IsVisibleProperty, "IsShowingVerifyEmailReminder");
			var reminderStack = new StackLayout
			{
				Padding = new Thickness(0),
				Children = { reminder }
			};
			reminderStack.SetBinding(VisualElement.IsVisibleProperty, "IsShowingVerifyEmailReminder");
			var reminderDivider = new SectionDivider();
			reminderDivider.SetBinding(VisualElement.IsVisibleProperty, "IsShowingVerifyEmailReminder");

			// Messages
			var messagesTap = new TapGestureRecognizer();
			messagesTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowConversationsCommand");
			var messagesIcon = new Image
			{
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = 25,
				WidthRequest = 25,
				Margin = new Thickness(10, 0)
			};
			messagesIcon.SetBinding(Image.SourceProperty, "ChatIcon");
			var messagesLabel = new Label
			{
				Text = "Messages",
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(5, 0)
			};
			messagesLabel.SetDynamicResource(VisualElement.StyleProperty, "WHListItemTextStyle");
			var messagesCell = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness(10),
				Margin = new Thickness(0),
				Spacing = 0,
				GestureRecognizers = { messagesTap },
				Children = { messagesIcon, messagesLabel }
			};
			messagesCell.SetBinding(VisualElement.BackgroundColorProperty, "MoreMessagesBackgroundColor");

			// Invite others
			var inviteTap = new TapGestureRecognizer();
			inviteTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowTeamInvitePageCommand");
			var inviteIcon = new Image
			{
				Source = "family.png",
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = 29,
				WidthRequest = 29,
				Margin = new Thickness(10, 0)
			};
			var inviteLabel = new Label
			{
				Text = "Invite Others to Plan",
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(5, 0)
			};
			inviteLabel.SetDynamicResource(VisualElement.StyleProperty, "WHListItemTextStyle");
			var inviteCell = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness(10),
				Margin = new Thickness(0),
				Spacing = 0,
				GestureRecognizers = { inviteTap },
				Children = { inviteIcon, inviteLabel }
			};
			inviteCell.SetBinding(VisualElement.BackgroundColorProperty, "More2BackgroundColor");

			// Pending invites
			var pendingInvitesTap = new TapGestureRecognizer();
			pendingInvitesTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowPendingInvitesCommand");
			var pendingInvitesImage = new CircleImage
			{
				Source = "avatar_blank.png",
				Margin = new Thickness(10, 0),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 29,
				HeightRequest = 29,
				BorderColor = new Color(0.800000011920929, 0.800000011920929, 0.800000011920929, 1),
				BorderThickness = 1,
				Aspect = Aspect.AspectFill
			};
			var pendingInvitesLabel = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(5, 0)
			};
			pendingInvitesLabel.SetBinding(Label.TextProperty, "PendingInvitesLabel");
			pendingInvitesLabel.SetDynamicResource(VisualElement.StyleProperty, "WHListItemTextStyle");
			var pendingInvitesCell = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness(10),
				Margin = new Thickness(0),
				Spacing = 0,
				GestureRecognizers = { pendingInvitesTap },
				Children = { pendingInvitesImage, pendingInvitesLabel }
			};
			pendingInvitesCell.SetBinding(VisualElement.BackgroundColorProperty, "More12BackgroundColor");
			pendingInvitesCell.SetBinding(VisualElement.IsVisibleProperty, "HasPendingInvites");
			var pendingInvitesDivider = new SectionDivider();
			pendingInvitesDivider.SetBinding(VisualElement.IsVisibleProperty, "HasPendingInvites");

			// Premium
			var premiumTap = new TapGestureRecognizer();
			premiumTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowPremiumPageCommand");
			var premiumIcon = new Image
			{
				Source = "upgradeToPremium.png",
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = 29,
				WidthRequest = 29,
				Margin = new Thickness(10, 0)
			};
			var premiumLabel = new Label
			{
				Text = "ValviRa Premium",
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(5, 0),
				VerticalOptions = LayoutOptions.Center
			};
			premiumLabel.SetDynamicResource(VisualElement.StyleProperty, "WHListItemTextStyle");
			var premiumCell = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness(10),
				Margin = new Thickness(0),
				Spacing = 0,
				GestureRecognizers = { premiumTap },
				Children = { premiumIcon, premiumLabel }
			};
			premiumCell.SetBinding(VisualElement.BackgroundColorProperty, "More1BackgroundColor");

			// Current wedding header
			var currentWeddingLabel = new Label
			{
				Text = "Current Wedding",
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(5, 0)
			};
			currentWeddingLabel.SetDynamicResource(VisualElement.StyleProperty, "WHTableHeaderTextStyle");
			var currentWeddingHeader = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Padding = new Thickness(10),
				Children = { currentWeddingLabel }
			};

			// Wedding profile
			var weddingProfileTap = new TapGestureRecognizer();
			weddingProfileTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowWeddingProfilePageCommand");
			var weddingProfileLabel = new Label
			{
				Text = "Wedding Profile",
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(10, 0)
			};
			weddingProfileLabel.SetDynamicResource(VisualElement.StyleProperty, "WHListItemTextStyle");
			var weddingInfoLabel = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(10, 0)
			};
			weddingInfoLabel.SetBinding(Label.TextProperty, "WeddingInfoText");
			weddingInfoLabel.SetDynamicResource(VisualElement.StyleProperty, "WHDetailTextStyle");
			var weddingProfileCell = new StackLayout
			{
				Spacing = 0,
				Padding = new Thickness(10),
				GestureRecognizers = { weddingProfileTap },
				Children = { weddingProfileLabel, weddingInfoLabel }
			};
			weddingProfileCell.SetBinding(VisualElement.BackgroundColorProperty, "More3BackgroundColor");

			// Planning team
			var planningTeamTap = new TapGestureRecognizer();
			planningTeamTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowPlanningTeamPageCommand");
			var planningTeamLabel = new Label
			{
				Text = "Planning Team",
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(10, 5)
			};
			planningTeamLabel.SetDynamicResource(VisualElement.StyleProperty, "WHListItemTextStyle");
			var planningTeamCell = new StackLayout
			{
				Spacing = 0,
				Padding = new Thickness(10),
				GestureRecognizers = { planningTeamTap },
				Children = { planningTeamLabel }
			};
			planningTeamCell.SetBinding(VisualElement.BackgroundColorProperty, "More4BackgroundColor");

			// Export
			var exportTap = new TapGestureRecognizer();
			exportTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowExportPageCommand");
			var exportLabel = new Label
			{
				Text = "Export Wedding Data",
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(10, 5)
			};
			exportLabel.SetDynamicResource(VisualElement.StyleProperty, "WHListItemTextStyle");
			var exportCell = new StackLayout
			{
				Spacing = 0,
				Padding = new Thickness(10),
				GestureRecognizers = { exportTap },
				Children = { exportLabel }
			};
			exportCell.SetBinding(VisualElement.BackgroundColorProperty, "More5BackgroundColor");

			// Recent planning activity
			var activityTap = new TapGestureRecognizer();
			activityTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowPlanningActivityCommand");
			var activityLabel = new Label
			{
				Text = "Recent Planning Activity",
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(10, 5)
			};
			activityLabel.SetDynamicResource(VisualElement.StyleProperty, "WHListItemTextStyle");
			var activityCell = new StackLayout
			{
				Spacing = 0,
				Padding = new Thickness(10),
				GestureRecognizers = { activityTap },
				Children = { activityLabel }
			};
			activityCell.SetBinding(VisualElement.BackgroundColorProperty, "More6BackgroundColor");

			// Switch wedding
			var switchWeddingTap = new TapGestureRecognizer();
			switchWeddingTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowSelectWeddingPageCommand");
			var switchWeddingLabel = new Label
			{
				Text = "Switch Wedding",
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(10, 5)
			};
			switchWeddingLabel.SetDynamicResource(VisualElement.StyleProperty, "WHListItemTextStyle");
			var switchWeddingCell = new StackLayout
			{
				Spacing = 0,
				Padding = new Thickness(10),
				GestureRecognizers = { switchWeddingTap },
				Children = { switchWeddingLabel }
			};
			switchWeddingCell.SetBinding(VisualElement.BackgroundColorProperty, "More7BackgroundColor");
			switchWeddingCell.SetBinding(VisualElement.IsVisibleProperty, "IsSwitchWeddingVisible");
			var switchWeddingDivider = new SectionDivider();
			switchWeddingDivider.SetBinding(VisualElement.IsVisibleProperty, "IsSwitchWeddingVisible");

			// Account information header
			var accountHeaderLabel = new Label
			{
				Text = "Account Information",
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(5, 0)
			};
			accountHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "WHTableHeaderTextStyle");
			var accountHeader = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Padding = new Thickness(10),
				Children = { accountHeaderLabel }
			};

			// Your account
			var accountTap = new TapGestureRecognizer();
			accountTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowAccountDetailPageCommand");
			var accountLabel = new Label
			{
				Text = "Your Account",
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(10, 5)
			};
			accountLabel.SetDynamicResource(VisualElement.StyleProperty, "WHListItemTextStyle");
			var accountCell = new StackLayout
			{
				Spacing = 0,
				Padding = new Thickness(10),
				GestureRecognizers = { accountTap },
				Children = { accountLabel }
			};
			accountCell.SetBinding(VisualElement.BackgroundColorProperty, "More8BackgroundColor");

			// About
			var aboutTap = new TapGestureRecognizer();
			aboutTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowAboutPageCommand");
			var aboutIcon = new Image
			{
				Source = "valvira_icon_more_tab.png",
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = 29,
				WidthRequest = 29,
				Margin = new Thickness(10, 0)
			};
			var aboutLabel = new Label
			{
				Text = "About ValviRa",
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(5, 0)
			};
			aboutLabel.SetDynamicResource(VisualElement.StyleProperty, "WHListItemTextStyle");
			var aboutCell = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness(10),
				Margin = new Thickness(0),
				Spacing = 0,
				GestureRecognizers = { aboutTap },
				Children = { aboutIcon, aboutLabel }
			};
			aboutCell.SetBinding(VisualElement.BackgroundColorProperty, "More9BackgroundColor");

			// Help
			var helpTap = new TapGestureRecognizer();
			helpTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowHelpWebSiteCommand");
			var helpIcon = new Image
			{
				Source = "help_icon_more_tab.png",
				HeightRequest = 29,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 29,
				Margin = new Thickness(10, 0)
			};
			var helpLabel = new Label
			{
				Text = "Need Help?",
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(5, 0)
			};
			helpLabel.SetDynamicResource(VisualElement.StyleProperty, "WHListItemTextStyle");
			var helpCell = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness(10),
				Margin = new Thickness(0),
				Spacing = 0,
				GestureRecognizers = { helpTap },
				Children = { helpIcon, helpLabel }
			};
			helpCell.SetBinding(VisualElement.BackgroundColorProperty, "More10BackgroundColor");

			// Send us a message
			var feedbackTap = new TapGestureRecognizer();
			feedbackTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowWHConversationCommand");
			var feedbackIcon = new Image
			{
				Source = "feedback_icon_more_tab.png",
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = 29,
				WidthRequest = 29,
				Margin = new Thickness(10, 0)
			};
			var feedbackLabel = new Label
			{
				Text = "Send Us a Message",
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(5, 0)
			};
			feedbackLabel.SetDynamicResource(VisualElement.StyleProperty, "WHListItemTextStyle");
			var feedbackCell = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness(10),
				Margin = new Thickness(0),
				Spacing = 0,
				GestureRecognizers = { feedbackTap },
				Children = { feedbackIcon, feedbackLabel }
			};
			feedbackCell.SetBinding(VisualElement.BackgroundColorProperty, "More11BackgroundColor");

			// Review
			var reviewTap = new TapGestureRecognizer();
			reviewTap.SetBinding(TapGestureRecognizer.CommandProperty, "ReviewCommand");
			var reviewIcon = new Image
			{
				Source = "review_wh_more_tab.png",
				HeightRequest = 29,
				WidthRequest = 29,
				Margin = new Thickness(10, 0)
			};
			var reviewLabel = new Label
			{
				Text = "Review ValviRa",
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(5, 0)
			};
			reviewLabel.SetDynamicResource(VisualElement.StyleProperty, "WHListItemTextStyle");
			var reviewCell = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				BackgroundColor = Color.White,
				Padding = new Thickness(10),
				Margin = new Thickness(0),
				Spacing = 0,
				GestureRecognizers = { reviewTap },
				Children = { reviewIcon, reviewLabel }
			};

			// Log out
			var logoutButton = new Button
			{
				Text = "Log out",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			logoutButton.SetBinding(Button.CommandProperty, "LogoutCommand");
			logoutButton.SetDynamicResource(VisualElement.StyleProperty, "WhiteBtnStyle");
			var logoutStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Padding = new Thickness(10),
				Children = { logoutButton }
			};

			var content = new StackLayout
			{
				Spacing = 0,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Children =
				{
					reminderStack,
					reminderDivider,
					new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(5) },
					new SectionDivider(),
					messagesCell,
					new SectionDivider(),
					inviteCell,
					new SectionDivider(),
					pendingInvitesCell,
					pendingInvitesDivider,
					premiumCell,
					new SectionDivider(),
					currentWeddingHeader,
					new SectionDivider(),
					weddingProfileCell,
					new SectionDivider(),
					planningTeamCell,
					new SectionDivider(),
					exportCell,
					new SectionDivider(),
					activityCell,
					new SectionDivider(),
					switchWeddingCell,
					switchWeddingDivider,
					accountHeader,
					new SectionDivider(),
					accountCell,
					new SectionDivider(),
					new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(5) },
					new SectionDivider(),
					aboutCell,
					new SectionDivider(),
					helpCell,
					new SectionDivider(),
					feedbackCell,
					new SectionDivider(),
					reviewCell,
					new SectionDivider(),
					logoutStack
				}
			};
			content.SetDynamicResource(VisualElement.BackgroundColorProperty, "ViewBackground");

			var scrollView = new ScrollView
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				Content = content
			};

			var root = new StackLayout
			{
				Padding = new Thickness(0),
				Spacing = 0,
				Children = { new SectionDivider(), scrollView }
			};

			Content = root;
		}
	}
}
